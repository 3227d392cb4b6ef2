using LibLOCA;
using LibMEMOIRE.Options;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Statistiques;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Joueurs;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>	Controller des compétitions. 	</summary>
public class CompetitionRecordsGameController : MonoBehaviour, IPageBPM, IPageCompetition
{
	/// <summary>	The filtres phases. 	</summary>
	public Assets.Scripts.UIElements.ExtendedGrid filtres_phases;
	/// <summary>	The grid records. 	</summary>
	public Assets.Scripts.UIElements.ExtendedGrid gridRecords;

    /// <summary>	The titre page. 	</summary>
    public ExtendedTextController titre_page;

    /// <summary>	The titre colonne records. 	</summary>
    public ExtendedTextController titre_colonne_records;

    /// <summary>   The titre colonne absolu.  </summary>
    public ExtendedTextController titre_colonne_absolu;

    /// <summary>   The titre colonne saison actuelle.  </summary>
    public ExtendedTextController titre_colonne_saison_actuelle;

    /// <summary>   The titre 3pts reussis. </summary>
    public ExtendedTextController titre_3pts_reussis;
    /// <summary>   The titre 3pts tentes. </summary>
    public ExtendedTextController titre_3pts_tentes;
    /// <summary>   The titre balles perdues.   </summary>
    public ExtendedTextController titre_balles_perdues;
    /// <summary>   The titre contres.   </summary>
    public ExtendedTextController titre_contres;
    /// <summary>   The titre evaluation.   </summary>
    public ExtendedTextController titre_evaluation;
    /// <summary>   The titre interceptions.   </summary>
    public ExtendedTextController titre_interceptions;
    /// <summary>   The titre lf reussis.   </summary>
    public ExtendedTextController titre_lf_reussis;
    /// <summary>   The titre lf tentes.   </summary>
    public ExtendedTextController titre_lf_tentes;
    /// <summary>   The titre minutes.   </summary>
    public ExtendedTextController titre_minutes;
    /// <summary>   The titre passes decisives. </summary>
    public ExtendedTextController titre_passes_decisives;
    /// <summary>   The titre points. </summary>
    public ExtendedTextController titre_points;
    /// <summary>   The titre rebonds.   </summary>
    public ExtendedTextController titre_rebonds;
    /// <summary>   The titre rebonds def.  </summary>
    public ExtendedTextController titre_rebonds_def;
    /// <summary>   The titre rebonds off. </summary>
    public ExtendedTextController titre_rebonds_off;
    /// <summary>   The titre tirs reussis.    </summary>
    public ExtendedTextController titre_tirs_reussis;
    /// <summary>   The titre tirs tentes. </summary>
    public ExtendedTextController titre_tirs_tentes;

    /// <summary>   The valeur absolue 3pts reussis.   </summary>
    public ExtendedTextController valeurs_absolue_3pts_reussis;
    /// <summary>   The valeur absolue 3pts tentes.   </summary>
    public ExtendedTextController valeurs_absolue_3pts_tentes;
    /// <summary>   The valeur absolue balles perdues.   </summary>
    public ExtendedTextController valeurs_absolue_balles_perdues;
    /// <summary>   The valeur absolue contres.   </summary>
    public ExtendedTextController valeurs_absolue_contres;
    /// <summary>   The valeur absolue evaluation.   </summary>
    public ExtendedTextController valeurs_absolue_evaluation;
    /// <summary>   The valeur absolue interceptions.   </summary>
    public ExtendedTextController valeurs_absolue_interceptions;
    /// <summary>   The valeur absolue lf reussis.   </summary>
    public ExtendedTextController valeurs_absolue_lf_reussis;
    /// <summary>   The valeur absolue lf tentes.   </summary>
    public ExtendedTextController valeurs_absolue_lf_tentes;
    /// <summary>   The valeur absolue minutes.   </summary>
    public ExtendedTextController valeurs_absolue_minutes;
    /// <summary>   The valeur absolue passes decisives.   </summary>
    public ExtendedTextController valeurs_absolue_passes_decisives;
    /// <summary>   The valeur absolue points.   </summary>
    public ExtendedTextController valeurs_absolue_points;
    /// <summary>   The valeur absolue rebonds.   </summary>
    public ExtendedTextController valeurs_absolue_rebonds;
    /// <summary>   The valeur absolue rebonds def.   </summary>
    public ExtendedTextController valeurs_absolue_rebonds_def;
    /// <summary>   The valeur absolue rebonds off.   </summary>
    public ExtendedTextController valeurs_absolue_rebonds_off;
    /// <summary>   The valeur absolue tirs reussis.   </summary>
    public ExtendedTextController valeurs_absolue_tirs_reussis;
    /// <summary>   The valeur absolue tirs tentes.   </summary>
    public ExtendedTextController valeurs_absolue_tirs_tentes;

    /// <summary>   The valeur absolue 3pts reussis text.   </summary>
    public ExtendedTextController valeurs_absolue_3pts_reussis_text;
    /// <summary>   The valeur absolue 3pts tentes text.   </summary>
    public ExtendedTextController valeurs_absolue_3pts_tentes_text;
    /// <summary>   The valeur absolue balles perdues text.   </summary>
    public ExtendedTextController valeurs_absolue_balles_perdues_text;
    /// <summary>   The valeur absolue contres text.   </summary>
    public ExtendedTextController valeurs_absolue_contres_text;
    /// <summary>   The valeur absolue evaluation text.   </summary>
    public ExtendedTextController valeurs_absolue_evaluation_text;
    /// <summary>   The valeur absolue interceptions text.   </summary>
    public ExtendedTextController valeurs_absolue_interceptions_text;
    /// <summary>   The valeur absolue lf reussis text.   </summary>
    public ExtendedTextController valeurs_absolue_lf_reussis_text;
    /// <summary>   The valeur absolue lf tentes text.   </summary>
    public ExtendedTextController valeurs_absolue_lf_tentes_text;
    /// <summary>   The valeur absolue minutes text.   </summary>
    public ExtendedTextController valeurs_absolue_minutes_text;
    /// <summary>   The valeur absolue passes decisives text.   </summary>
    public ExtendedTextController valeurs_absolue_passes_decisives_text;
    /// <summary>   The valeur absolue points text.   </summary>
    public ExtendedTextController valeurs_absolue_points_text;
    /// <summary>   The valeur absolue rebonds text.   </summary>
    public ExtendedTextController valeurs_absolue_rebonds_text;
    /// <summary>   The valeur absolue rebonds def text.   </summary>
    public ExtendedTextController valeurs_absolue_rebonds_def_text;
    /// <summary>   The valeur absolue rebonds off text. </summary>
    public ExtendedTextController valeurs_absolue_rebonds_off_text;
    /// <summary>   The valeur absolue tirs reussis text. </summary>
    public ExtendedTextController valeurs_absolue_tirs_reussis_text;
    /// <summary>   The valeur absolue tirs tentes text.    </summary>
    public ExtendedTextController valeurs_absolue_tirs_tentes_text;

    /// <summary>   The valeur saison 3pts reussis. </summary>
    public ExtendedTextController valeurs_saison_3pts_reussis;
    /// <summary>   The valeur saison 3pts tentes. </summary>
    public ExtendedTextController valeurs_saison_3pts_tentes;
    /// <summary>   The valeur saison balles perdues.  </summary>
    public ExtendedTextController valeurs_saison_balles_perdues;
    /// <summary>   The valeur saison contres.  </summary>
    public ExtendedTextController valeurs_saison_contres;
    /// <summary>   The valeur saison evaluation.  </summary>
    public ExtendedTextController valeurs_saison_evaluation;
    /// <summary>   The valeur saison interceptions.  </summary>
    public ExtendedTextController valeurs_saison_interceptions;
    /// <summary>   The valeur saison lf reussis.  </summary>
    public ExtendedTextController valeurs_saison_lf_reussis;
    /// <summary>   The valeur saison lf tentes.  </summary>
    public ExtendedTextController valeurs_saison_lf_tentes;
    /// <summary>   The valeur saison minutes.  </summary>
    public ExtendedTextController valeurs_saison_minutes;
    /// <summary>   The valeur saison passes decisives.  </summary>
    public ExtendedTextController valeurs_saison_passes_decisives;
    /// <summary>   The valeur saison points.  </summary>
    public ExtendedTextController valeurs_saison_points;
    /// <summary>   The valeur saison rebonds.  </summary>
    public ExtendedTextController valeurs_saison_rebonds;
    /// <summary>   The valeur saison rebonds def.  </summary>
    public ExtendedTextController valeurs_saison_rebonds_def;
    /// <summary>   The valeur saison rebonds off.  </summary>
    public ExtendedTextController valeurs_saison_rebonds_off;
    /// <summary>   The valeur saison tirs reussis.  </summary>
    public ExtendedTextController valeurs_saison_tirs_reussis;
    /// <summary>   The valeur saison tirs tentes.  </summary>
    public ExtendedTextController valeurs_saison_tirs_tentes;

    /// <summary>   The valeur saison 3pts reussis text.   </summary>
    public ExtendedTextController valeurs_saison_3pts_reussis_text;
    /// <summary>   The valeur saison 3pts tentes text. </summary>
    public ExtendedTextController valeurs_saison_3pts_tentes_text;
    /// <summary>   The valeur saison balles perdues text. </summary>
    public ExtendedTextController valeurs_saison_balles_perdues_text;
    /// <summary>   The valeur saison contres text.   </summary>
    public ExtendedTextController valeurs_saison_contres_text;
    /// <summary>   The valeur saison evaluation text.   </summary>
    public ExtendedTextController valeurs_saison_evaluation_text;
    /// <summary>   The valeur saison interceptions text.   </summary>
    public ExtendedTextController valeurs_saison_interceptions_text;
    /// <summary>   The valeur saison lf reussis text.   </summary>
    public ExtendedTextController valeurs_saison_lf_reussis_text;
    /// <summary>   The valeur saison lf tentes text.   </summary>
    public ExtendedTextController valeurs_saison_lf_tentes_text;
    /// <summary>   The valeur saison minutes text.   </summary>
    public ExtendedTextController valeurs_saison_minutes_text;
    /// <summary>   The valeur saison passes decisives text.   </summary>
    public ExtendedTextController valeurs_saison_passes_decisives_text;
    /// <summary>   The valeur saison points text.   </summary>
    public ExtendedTextController valeurs_saison_points_text;
    /// <summary>   The valeur saison rebonds text.   </summary>
    public ExtendedTextController valeurs_saison_rebonds_text;
    /// <summary>   The valeur saison rebonds def text.   </summary>
    public ExtendedTextController valeurs_saison_rebonds_def_text;
    /// <summary>   The valeur saison rebonds off text. </summary>
    public ExtendedTextController valeurs_saison_rebonds_off_text;
    /// <summary>   The valeur saison tirs reussis text.    </summary>
    public ExtendedTextController valeurs_saison_tirs_reussis_text;
    /// <summary>   The valeur saison tirs tentes text. </summary>
    public ExtendedTextController valeurs_saison_tirs_tentes_text;

    /// <summary>	The competition. 	</summary>
    private Competition _competition;
	/// <summary>	The phases. 	</summary>
	private List<Tuple<int, int, ExtendedCheckbox>> _phases = null;
    /// <summary>	The phase selectionnee. 	</summary>
    private int _phaseSelectionnee = -1;

    /// <summary>   The records sur la saison. </summary>
    private List<RecordsCompetition> _recordsSurLaSaison;
    /// <summary>   The records absolus.  </summary>
    private List<RecordsCompetition> _recordsAbsolus;

    /// <summary>   True once the page has been filled. </summary>
    public bool AEeteRempli;

    /// <summary>	Controller des records de la competition. 	</summary>
    public CompetitionRecordsGameController()
	{
		
	}

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>	Recupere l'id_competition de la compétition à afficher. 	</summary>
    /// <param name="id_competition">   L'id_competition de la competition. 	</param>
    /// <param name="refresh">          (Optional) True to refresh. 	</param>
    public void Update(int id_competition, bool refresh = true)
    {
        _competition = Competitions_SVC.RechercherCompetitionParId(id_competition);

        //---> En-tête
        this.titre_page.Text = Localisation.GetStringFromResources("JOUEUR_DETAILS_RECORDS");
        this.titre_colonne_records.Text = Localisation.GetStringFromResources("RECORD_TITRE_COLONNE");
        this.titre_colonne_absolu.Text = Localisation.GetStringFromResources("RECORD_TITRE_ABSOLU");
        // The season label is built from the start year. If GetAnneeDebut returns N, "#s" becomes
        // "N/N+1".
        this.titre_colonne_saison_actuelle.Text = Localisation.GetStringFromResources("PHASE_QUALIFICATION_ANTERIORITE").Replace("#s", Calculs.GetAnneeDebut() + "/" + (Calculs.GetAnneeDebut() + 1));
        
        //---> Titres
        this.titre_3pts_reussis.Text = Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS");
        this.titre_3pts_tentes.Text = Localisation.GetStringFromResources("STATS_TIRS_3_TENTES");
        this.titre_balles_perdues.Text = Localisation.GetStringFromResources("CARRIERE_T_11");
        this.titre_contres.Text = Localisation.GetStringFromResources("CARRIERE_T_10");
        this.titre_evaluation.Text = Localisation.GetStringFromResources("CARRIERE_T_13");
        this.titre_interceptions.Text = Localisation.GetStringFromResources("CARRIERE_T_8");
        this.titre_lf_reussis.Text = Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS");
        this.titre_lf_tentes.Text = Localisation.GetStringFromResources("STATS_TIRS_1_TENTES");
        this.titre_minutes.Text = Localisation.GetStringFromResources("CARRIERE_T_12");
        this.titre_passes_decisives.Text = Localisation.GetStringFromResources("CARRIERE_T_9");
        this.titre_points.Text = Localisation.GetStringFromResources("STATS_POINTS");
        this.titre_rebonds.Text = Localisation.GetStringFromResources("CARRIERE_T_7");
        this.titre_rebonds_def.Text = Localisation.GetStringFromResources("STATS_REBONDS_DEF");
        this.titre_rebonds_off.Text = Localisation.GetStringFromResources("STATS_REBONDS_OFF");
        this.titre_tirs_reussis.Text = Localisation.GetStringFromResources("STATS_TIRS_REUSSIS");
        this.titre_tirs_tentes.Text = Localisation.GetStringFromResources("STATS_TIRS_TENTES");

        // A new competition starts on "all phases" unless RemplirBack restores a saved phase.
        _phaseSelectionnee = -1;

        if (refresh)
        {
            Remplir();
        }
    }

    /// <summary>	Remplir le tableau des statistiques. 	</summary>
    public void Remplir()
    {
        try
        {
            // The checked radio is read before the list is rebuilt, so a refresh keeps the phase
            // the user had chosen. If nothing is checked, the value set by Update or RemplirBack
            // is kept.
            if (_phases != null && _phases.Count > 0)
            {
                Tuple<int, int, ExtendedCheckbox> item = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault();

                if (item != null)
                {
                    _phaseSelectionnee = item.Item2;
                }
            }

            // The old radios and grid rows are dropped here. RemplirLesPhasesDeLaCompetition
            // clears them again before adding the new ones.
            _phases = new List<Tuple<int, int, ExtendedCheckbox>>();
            GameController.This.Prefabs.ClearChildren(filtres_phases.gameObject);
            filtres_phases.Rows.Clear();

            //----> Recuperer les records
            RecupererLesRecords();

            // The record values are only written through Phase_Checked. Nothing in Remplir calls
            // RafraichirLesRecords directly.
            RemplirLesPhasesDeLaCompetition(_competition.Id);

            // This is set only when the fill reached this point without an exception.
            AEeteRempli = true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
        }
    }

    /// <summary>   Gets the longest string.    </summary>
    /// <returns>   The longest string. </returns>
    private string GetLongestString()
    {
        string[] list = new string[] { this.titre_3pts_reussis.Text,
                this.titre_3pts_tentes.Text ,
                this.titre_balles_perdues.Text ,
                this.titre_contres.Text ,
                this.titre_evaluation.Text ,
                this.titre_interceptions.Text ,
                this.titre_lf_reussis.Text ,
                this.titre_lf_tentes.Text ,
                this.titre_minutes.Text ,
                this.titre_passes_decisives.Text ,
                this.titre_points.Text ,
                this.titre_rebonds.Text ,
                this.titre_rebonds_def.Text ,
                this.titre_rebonds_off.Text ,
                this.titre_tirs_reussis.Text ,
                this.titre_tirs_tentes.Text};

        // With ties on length, the first title in array order is returned, since OrderByDescending
        // keeps the original order of equal keys.
        return list.OrderByDescending(u => u.Length).FirstOrDefault();
    }
    /// <summary>   Query if this object can still be displayed.    </summary>
    /// <returns>   True if it can still be displayed, false if not.    </returns>
    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>   Récupère les records. </summary>
    private void RecupererLesRecords()
    {
        try
        {
            this._recordsSurLaSaison = new List<RecordsCompetition>();

            // The season list is created empty and filled by the service through ref. The absolute
            // records are the return value. If the call throws, _recordsAbsolus keeps its previous
            // value, and it is null on the first fill.
            this._recordsAbsolus = Records_Competitions_SVC.RechercherLesRecordsDeLaCompetitionSurUnMatch(this._competition, out _recordsSurLaSaison, null);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RecupererLesRecords"));
        }
    }

    /// <summary>	Remplir back. 	</summary>
    /// <param name="state">	The state. 	</param>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            // The key must match the one written in GetState. Convert.ToInt32 accepts the boxed
            // int stored there.
            this._phaseSelectionnee = Convert.ToInt32(state.VariablesToRemember["_phaseSelectionnee"]);

            Remplir();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirBack"));
        }
    }

    /// <summary>	Recupere l'état de l'affichage. 	</summary>
    /// <returns>	Le state.  </returns>
    public StateUserControl GetState()
    {
        StateUserControl retour = new StateUserControl();

        // If no radio is checked, the stored value is whatever _phaseSelectionnee already holds,
        // which is -1 after a fill.
        if (_phases != null && _phases.Count > 0)
        {
            Tuple<int, int, ExtendedCheckbox> item = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault();

            if (item != null)
            {
                _phaseSelectionnee = item.Item2;
            }
        }
        retour.AddVariableToRemember("_phaseSelectionnee", _phaseSelectionnee);

        return retour;
    }

    /// <summary>	Remplir les phases de la compétition
    /// 	et récupère l'instant T de la phase choisie. 	</summary>
    /// <param name="id_competition">   	L'id_competition de la competition. 	</param>
    private void RemplirLesPhasesDeLaCompetition(int id_competition)
    {
        try
        {
            this._phases = new List<Tuple<int, int, ExtendedCheckbox>>();
            GameController.This.Prefabs.ClearChildren(filtres_phases.gameObject);
            this.filtres_phases.Rows.Clear();

            // 255 is the phase id this screen uses for "all phases". RafraichirLesRecords treats
            // it as "merge every phase".
            ExtendedCheckbox radio = AjouterUneRadioPhase(255, Localisation.GetStringFromResources("RECORD_TOUTES_PHASES_CONFONDUES"));
            // The "all phases" radio is added to _phases right away so that every later radio
            // finds _phases[0] and shares its ToggleGroup.
            _phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, 255, radio));

            Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
            for (int i = 0; i < competition.Regles.ListePhases.Count; i++)
            {
                // A phase id already present in _phases gets no second radio.
                if (this._phases.Count(u => u.Item1 == id_competition && 
                u.Item2 == competition.Regles.ListePhases[i].Id) == 0)
                {
                    ExtendedCheckbox radio_matchs = AjouterUneRadioPhase(competition.Regles.ListePhases[i].Id, competition.Regles.ListePhases[i].NomPhase);
                    _phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, competition.Regles.ListePhases[i].Id, radio_matchs));
                }
            }

            //------------------------------------------
            // On affiche également les stats des
            // anciennes phases.
            //-----------------------------------------
            List<PhaseCompetition> anciennesPhases = competition.Regles.ListeAnciennesPhases.OrderByDescending(u => u.DateDernierMatchHistoire).ThenBy(u => u.Ordre).ToList();
            for (int i = 0; i < anciennesPhases.Count; i++)
            {
                if (this._phases.Count(u => u.Item1 == id_competition && 
                u.Item2 == anciennesPhases[i].Id) == 0)
                {
                    //-------> On affiche la phase uniquement s'il y a des joueurs qui ont des records
                    if (_recordsAbsolus.Count(u=>u.IdCompetition == id_competition && u.IdPhase == anciennesPhases[i].Id)>0)
                    {
                        _phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, anciennesPhases[i].Id, AjouterUneRadioPhase(anciennesPhases[i].Id, Phases_SVC.RechercherNomDelaPhase(competition, anciennesPhases[i].Id, true))));

                    }

                }
            }

            //-----------------------------------------------
            //------> On coche la radio par défaut
            //-----------------------------------------------
            if (this._phaseSelectionnee == -1)
            {
                radio.IsChecked = true;
            }
            else
            {
                Tuple<int, int, ExtendedCheckbox> radio_correspondant = _phases.Where(u => u.Item2 == this._phaseSelectionnee).FirstOrDefault();

                if (radio_correspondant != null)
                {
                    radio_correspondant.Item3.IsChecked = true;
                }
                else
                {
                    radio.IsChecked = true;
                }
            }

            // The selection is reset so that a later fill without a checked radio starts again on
            // "all phases".
            this._phaseSelectionnee = -1;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirLesPhasesDeLaCompetition"));
        }
    }

    /// <summary>	Ajouter une radio phase. 	</summary>
    /// <param name="id_phase">	The unique identifier of the phase. 	</param>
    /// <param name="nom_phase">	The nom phase. 	</param>
    /// <returns>	The new une radio phase.	</returns>
    private ExtendedCheckbox AjouterUneRadioPhase(int id_phase, string nom_phase)
    {
        ExtendedCheckbox radio = GameObject.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>();
        Assets.Scripts.UIElements.GridElement grid_radio = radio.GetComponent<Assets.Scripts.UIElements.GridElement>();
        if (grid_radio == null)
        {
            grid_radio = radio.gameObject.AddComponent<Assets.Scripts.UIElements.GridElement>();
        }
        grid_radio.margin = MarginTypes.MarginTextVerticalSmall;
        // The row index is read before the row is added further down, so radios take rows 0, 1, 2…
        // in creation order. For this to work, Rows must be cleared before the first radio is
        // added.
        grid_radio.row = filtres_phases.Rows.Count;

        radio.Text = nom_phase;
        radio.name = "Radio_" + nom_phase;

        // The first radio created hosts the ToggleGroup and every later radio joins that group,
        // which makes the phase radios mutually exclusive. This relies on _phases[0] being the
        // first radio, so _phases must be emptied before the first call.
        if (this._phases.Count == 0)
        {
            ToggleGroup radio_group = radio.gameObject.AddComponent<ToggleGroup>();
            radio.group = radio_group;
        }
        else
        {
            radio.group = this._phases[0].Item3.group;
        }

        radio.Tag = id_phase;
        radio.IsChecked = false;

        radio.CheckedChanged.AddListener(Phase_Checked);

        radio.transform.SetParent(this.filtres_phases.transform, false);
        this.filtres_phases.Rows.Add(new Assets.Scripts.UIElements.DefinitionGridRow(Assets.Scripts.UIElements.SizeTypes.Auto));

        return radio;
    }

    /// <summary>	Phase checked. 	</summary>
    /// <param name="checkbox">	The checkbox. 	</param>
    /// <param name="value">   	True to value. 	</param>
    private void Phase_Checked(ExtendedCheckbox checkbox, bool value)
    {
        // Only the newly checked radio triggers a refresh. Unchecking the previous radio in the
        // group also raises CheckedChanged, and ignoring it avoids a second refresh.
        if (value)
        {
            RafraichirLesRecords();
        }
    }

    /// <summary>   Rafraichir les records.  </summary>
    private void RafraichirLesRecords()
    {
        try
        {
            using (new WaitCursor())
            {

                //recupere les records cette saison
                RecordsCompetition recordsAbsolus = new RecordsCompetition(_competition.Id, 255);

                //recupere les records absolus
                RecordsCompetition recordsAnneeDejaPassee = new RecordsCompetition(_competition.Id, 255);

                //Recupere la phase selectionnee
                int phase_id = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault().Item2;

                for (int i = 0; i < _phases.Count; i++)
                {
                    // When the checked phase id is 255 ("all phases"), every entry in _phases is
                    // merged, including the 255 entry itself. Otherwise only the checked entry is
                    // merged.
                    if (phase_id == 255 || _phases[i].Item3.IsChecked)
                    {
                        // Only the first RecordsCompetition found for a phase id is merged. Any
                        // further ones with the same IdPhase are ignored.
                        RecordsCompetition rca = _recordsAbsolus.Where(u => u.IdPhase == _phases[i].Item2).FirstOrDefault();
                        if (rca != null)
                        {
                            recordsAnneeDejaPassee.MergerLesRecords(rca, false);
                        }

                        RecordsCompetition rc = _recordsSurLaSaison.Where(u => u.IdPhase == _phases[i].Item2).FirstOrDefault();
                        if (rc != null)
                        {
                            recordsAbsolus.MergerLesRecords(rc, false);
                        }
                    }
                }

                GetValeurAAfficher(valeurs_absolue_3pts_reussis, valeurs_absolue_3pts_reussis_text, recordsAnneeDejaPassee.Record3ptsReussis);
                GetValeurAAfficher(valeurs_absolue_3pts_tentes, valeurs_absolue_3pts_tentes_text, recordsAnneeDejaPassee.Record3ptsTentes);
                GetValeurAAfficher(valeurs_absolue_balles_perdues, valeurs_absolue_balles_perdues_text, recordsAnneeDejaPassee.RecordBallesPerdues);
                GetValeurAAfficher(valeurs_absolue_contres, valeurs_absolue_contres_text, recordsAnneeDejaPassee.RecordContres);
                GetValeurAAfficher(valeurs_absolue_evaluation, valeurs_absolue_evaluation_text, recordsAnneeDejaPassee.RecordEvaluation);
                GetValeurAAfficher(valeurs_absolue_interceptions, valeurs_absolue_interceptions_text, recordsAnneeDejaPassee.RecordInterceptions);
                GetValeurAAfficher(valeurs_absolue_lf_reussis, valeurs_absolue_lf_reussis_text, recordsAnneeDejaPassee.RecordLfReussis);
                GetValeurAAfficher(valeurs_absolue_lf_tentes, valeurs_absolue_lf_tentes_text, recordsAnneeDejaPassee.RecordLfTentes);
                GetValeurAAfficher(valeurs_absolue_minutes, valeurs_absolue_minutes_text, recordsAnneeDejaPassee.RecordTempsDeJeu);
                GetValeurAAfficher(valeurs_absolue_passes_decisives, valeurs_absolue_passes_decisives_text, recordsAnneeDejaPassee.RecordPassesDecisives);
                GetValeurAAfficher(valeurs_absolue_points, valeurs_absolue_points_text, recordsAnneeDejaPassee.RecordPoints);
                GetValeurAAfficher(valeurs_absolue_rebonds, valeurs_absolue_rebonds_text, recordsAnneeDejaPassee.RecordRebonds);
                GetValeurAAfficher(valeurs_absolue_rebonds_def, valeurs_absolue_rebonds_def_text, recordsAnneeDejaPassee.RecordRebondsDefensifs);
                GetValeurAAfficher(valeurs_absolue_rebonds_off, valeurs_absolue_rebonds_off_text, recordsAnneeDejaPassee.RecordRebondsOffensifs);
                GetValeurAAfficher(valeurs_absolue_tirs_reussis, valeurs_absolue_tirs_reussis_text, recordsAnneeDejaPassee.RecordTirsReussis);
                GetValeurAAfficher(valeurs_absolue_tirs_tentes, valeurs_absolue_tirs_tentes_text, recordsAnneeDejaPassee.RecordTirsTentes);

                GetValeurAAfficher(valeurs_saison_3pts_reussis, valeurs_saison_3pts_reussis_text, recordsAbsolus.Record3ptsReussis);
                GetValeurAAfficher(valeurs_saison_3pts_tentes, valeurs_saison_3pts_tentes_text, recordsAbsolus.Record3ptsTentes);
                GetValeurAAfficher(valeurs_saison_balles_perdues, valeurs_saison_balles_perdues_text, recordsAbsolus.RecordBallesPerdues);
                GetValeurAAfficher(valeurs_saison_contres, valeurs_saison_contres_text, recordsAbsolus.RecordContres);
                GetValeurAAfficher(valeurs_saison_evaluation, valeurs_saison_evaluation_text, recordsAbsolus.RecordEvaluation);
                GetValeurAAfficher(valeurs_saison_interceptions, valeurs_saison_interceptions_text, recordsAbsolus.RecordInterceptions);
                GetValeurAAfficher(valeurs_saison_lf_reussis, valeurs_saison_lf_reussis_text, recordsAbsolus.RecordLfReussis);
                GetValeurAAfficher(valeurs_saison_lf_tentes, valeurs_saison_lf_tentes_text, recordsAbsolus.RecordLfTentes);
                GetValeurAAfficher(valeurs_saison_minutes, valeurs_saison_minutes_text, recordsAbsolus.RecordTempsDeJeu);
                GetValeurAAfficher(valeurs_saison_passes_decisives, valeurs_saison_passes_decisives_text, recordsAbsolus.RecordPassesDecisives);
                GetValeurAAfficher(valeurs_saison_points, valeurs_saison_points_text, recordsAbsolus.RecordPoints);
                GetValeurAAfficher(valeurs_saison_rebonds, valeurs_saison_rebonds_text, recordsAbsolus.RecordRebonds);
                GetValeurAAfficher(valeurs_saison_rebonds_def, valeurs_saison_rebonds_def_text, recordsAbsolus.RecordRebondsDefensifs);
                GetValeurAAfficher(valeurs_saison_rebonds_off, valeurs_saison_rebonds_off_text, recordsAbsolus.RecordRebondsOffensifs);
                GetValeurAAfficher(valeurs_saison_tirs_reussis, valeurs_saison_tirs_reussis_text, recordsAbsolus.RecordTirsReussis);
                GetValeurAAfficher(valeurs_saison_tirs_tentes, valeurs_saison_tirs_tentes_text, recordsAbsolus.RecordTirsTentes);


                gridRecords.SetDirty();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RafraichirLesRecords"));
        }
    }

    /// <summary>   Permet d'afficher les hyperliens des statistiques. </summary>
    /// <param name="tb_valeur">        [in,out] The valeur. </param>
    /// <param name="tb_text">          [in,out] The text. </param>
    /// <param name="recordsJoueur">    The records joueur. </param>
    private void GetValeurAAfficher(ExtendedTextController tb_valeur, ExtendedTextController tb_text, List<StatistiquesRecordJoueur> recordsJoueur)
    {
        // No holders means the value shows "0" and the holder text is emptied.
        if (recordsJoueur == null || recordsJoueur.Count == 0)
        {
            tb_valeur.Text = "0";
            tb_text.SetText("");
        }
        else
        {
            //----> On affiche la valeur du record
            if (tb_valeur != this.valeurs_absolue_minutes && tb_valeur != valeurs_saison_minutes)
            {
                tb_valeur.Text = recordsJoueur[0].Valeur.ToString();
            }
            else
            {
                // Record values for minutes are divided by 60 and rounded to one decimal, so they
                // are stored in seconds. For example, 2550 becomes 42.5. The value is formatted
                // with the current thread culture, not Localisation.CurrentCulture.
                tb_valeur.Text = (Math.Round(recordsJoueur[0].Valeur / 60.0, 1)).ToString();
            }

            // ----> On efface les hyperliens correspondant au record définis dans le prefab
            tb_text.GetXamlHyperlink("", null, false);

            //-----> On affiche les hyperliens des joueurs qui font le record
            if (recordsJoueur.Count <= 2)
            {
                for (int i = 0; i < recordsJoueur.Count; i++)
                {
                    List<AffichageDesHyperlinks> hyperliens = new List<AffichageDesHyperlinks>();

                    string retour_a_la_ligne = "";
                    if (i > 0)
                    {
                        // Every holder after the first is preceded by " ; ".
                        retour_a_la_ligne = retour_a_la_ligne + " ; ";
                    }
                    retour_a_la_ligne += "#j1";

                    AffichageDesHyperlinks.AjouterUnJoueur("#j1", recordsJoueur[i].IdJoueur, ref hyperliens, true, false);

                    // Team details are added only when IdEquipe is positive and IdEquipeContre is
                    // not zero. The sign of IdEquipeContre gives the side, and its absolute value
                    // is the team id.
                    if (recordsJoueur[i].IdEquipe > 0 && recordsJoueur[i].IdEquipeContre != 0)
                    {
                        //-----> On montre si c'est en déplacement
                        if (recordsJoueur[i].Date.Year > 1900)
                        {
                            retour_a_la_ligne = retour_a_la_ligne + Localisation.GetColon() + Localisation.GetStringFromResources("RECORD_COMPLEMENT_DATE").Replace("#d", recordsJoueur[i].Date.ToString("d", Localisation.CurrentCulture));

                            // Option values 1 and 0 swap which team takes "#t1" and which takes
                            // "#t2". Any other value adds no team links.
                            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                            {
                                case 1:
                                    if (recordsJoueur[i].IdEquipeContre < 0)
                                    {
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t2", recordsJoueur[i].IdEquipe, ref hyperliens, true, false);
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", Math.Abs(recordsJoueur[i].IdEquipeContre), ref hyperliens, true, false);
                                    }
                                    else
                                    {
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", recordsJoueur[i].IdEquipe, ref hyperliens, true, false);
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t2", recordsJoueur[i].IdEquipeContre, ref hyperliens, true, false);
                                    }
                                    break;

                                case 0:
                                    if (recordsJoueur[i].IdEquipeContre < 0)
                                    {
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", recordsJoueur[i].IdEquipe, ref hyperliens, true, false);
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t2", Math.Abs(recordsJoueur[i].IdEquipeContre), ref hyperliens, true, false);
                                    }
                                    else
                                    {
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t2", recordsJoueur[i].IdEquipe, ref hyperliens, true, false);
                                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", recordsJoueur[i].IdEquipeContre, ref hyperliens, true, false);
                                    }
                                    break;
                            }
                        }
                    }

                    tb_text.GetXamlHyperlink(retour_a_la_ligne, hyperliens, true);

                }
            }
            else
            {
                // Holders are ordered by date, newest first, before the list is cut to ten.
                var tmp = (from k in recordsJoueur
                           orderby k.Date descending
                           select k).ToList();
                recordsJoueur = tmp;

                //----> Si le joueur est 2 fois record (NBA avec des prolongations par exemple), on l'affiche une seule fois)
                List<int> liste_joueurs = new List<int>();

                // At most the first ten entries are examined. A player appearing several times is
                // shown once, so fewer than ten names can appear.
                for (int i = 0; i < recordsJoueur.Count && i < 10; i++)
                {
                    if (!liste_joueurs.Contains(recordsJoueur[i].IdJoueur))
                    {
                        List<AffichageDesHyperlinks> hyperliens = new List<AffichageDesHyperlinks>();
                        string retour_a_la_ligne = "";

                        if (i > 0)
                        {
                            retour_a_la_ligne = retour_a_la_ligne + ", ";
                        }
                        retour_a_la_ligne = retour_a_la_ligne + "#j1 ";

                        AffichageDesHyperlinks.AjouterUnJoueur("#j1", recordsJoueur[i].IdJoueur, ref hyperliens, true, false);

                        tb_text.GetXamlHyperlink(retour_a_la_ligne, hyperliens, true);

                        liste_joueurs.Add(recordsJoueur[i].IdJoueur);
                    }
                }

                // "..." is appended whenever there are ten or more entries.
                if (recordsJoueur.Count >= 10)
                {
                    tb_text.GetXamlHyperlink("...", null, true);
                }

            }
        }
    }

    /// <summary>	Modifier la taille en fonction de la résolution. 	</summary>
    /// <param name="width"> 	. 	</param>
    /// <param name="height">	. 	</param>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    /// <summary>	Gets the identifier competition. 	</summary>
    /// <returns>	The identifier competition.	</returns>
    public int GetIdCompetition()
    {
        // Update must have run first, otherwise _competition is null.
        return this._competition.Id;
    }
    
    /// <summary>	Returns a string that represents the current object. </summary>
    /// <returns>	A string that represents the current object.	</returns>
    public override string ToString()
    {
        return "records_competition";
    }
    /// <summary>	Query if this object can be removed from grid center. 	</summary>
    /// <returns>	True if it can be removed from grid center, false if not.	</returns>
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

}
