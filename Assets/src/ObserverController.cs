/*
 * Runs a Unity scouting page with two tabs: one sends an available staff scout to a country picked
 * on a world map, using search filters and a computed trip cost, and the other lists scouting
 * reports, filtered by scout and by country, in an embedded player search grid. Init must run
 * first because it sets the labels, records the team id and creates the search grid, which
 * RemplirDatagrid later writes to. Remplir then rebuilds the scout lists and combo boxes from the
 * team staff and calls InitialiserCarte and RemplirDatagrid. The report combo handler fills
 * idScoutsSelectionnes and listePaysLiesADesScouts, and the country combo reads both to refresh
 * the grid. A map click sets MapsWorld.SelectedCountry and recomputes coutTrajet, which
 * boutonEnvoyer_Click then charges when it sends the selected scout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Joueurs;
using UnityEngine;
using Assets.Scripts.UIElements;
using LibTRANSVERSE.Helper;
using UnityEngine.UI;
using LibMETIER.Scouting;
using LibSVC;
using LibMEMOIRE.Partie;
using LibTRANSVERSE;
using LibMETIER.IHM;
using LibLOCA;
using LibTRANSVERSE.Helper;

using LibMETIER.Equipes.Clubs;
using LibMETIER.Dates;


using UnityEngine.SceneManagement;

using LibMETIER.Humains;




using LibSVC.Joueurs;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Geographie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibSVC.Scouting;
using LibSVC.Devises;

/// <summary>
/// Page controller implementing IPageBPM. GetState and RemplirBack save and restore it, and it
/// remains valid only for the team id captured in Init.
/// </summary>
public class ObserverController : MonoBehaviour, IPageBPM
{
    /// <summary>
    /// Container for the SearchPlayerController created in Init. RemplirDatagrid shows it only when
    /// it counted at least one report.
    /// </summary>
    public GameObject grid_datagrid;
    /// <summary>
    /// Holds three options in a fixed order: all, male, female. Both boutonEnvoyer_Click and
    /// comboBoxSexe_SelectionChanged read its index against that order.
    /// </summary>
    public ComboBox comboBoxSexe;
    /// <summary>
    /// Header 0 is the send tab and header 1 the reports tab, as set in Init. GetState saves its
    /// selected index and RemplirBack restores it.
    /// </summary>
    public TabControl tabControl;

    /// <summary>
    /// Parent that InitialiserCarte moves the shared world map under.
    /// </summary>
    public GameObject gridCarte;
    /// <summary>
    /// Parent of one InformationsScoutController per scout. InitialiserCarte destroys and recreates
    /// these panels each time it runs.
    /// </summary>
    public GameObject gridInformationScouts; 

    /// <summary>
    /// Textblock - Age minimum
    /// </summary>
    public ExtendedTextController textBlockAgeMinimum;

    /// <summary>
    /// Textblock - Age maximum
    /// </summary>
    public ExtendedTextController textBlockAgeMaximum;

    /// <summary>
    /// Textblock - Sexe
    /// </summary>
    public ExtendedTextController textBlockSexe;

    /// <summary>
    /// Textblock - Durée
    /// </summary>
    public ExtendedTextController textBlockDuree;

    /// <summary>
    /// Textblock - Equipes
    /// </summary>
    public ExtendedTextController textBlockEquipesPro;

    /// <summary>
    /// Textblock - Niveau moyen
    /// </summary>
    public ExtendedTextController textBlocNiveauMoyen;

    /// <summary>
    /// Textblock - Meneurs
    /// </summary>
    public ExtendedTextController textBlockMeneur;

    /// <summary>
    /// Textblock - Ailiers
    /// </summary>
    public ExtendedTextController textBlockPosteAilier;

    /// <summary>
    /// Textblock - Arrieres
    /// </summary>
    public ExtendedTextController textBlockPosteArriere;

    /// <summary>
    /// Textblock - Interieurs
    /// </summary>
    public ExtendedTextController textBlockPosteInterieur;

    /// <summary>
    /// Textblock - Pivots
    /// </summary>
    public ExtendedTextController textBlockPostePivot;

    /// <summary>
    /// Textblock - Prix
    /// </summary>
    public ExtendedTextController textBlockPrix;

    /// <summary>
    /// Textblock - Recrutable seulement
    /// </summary>
    public ExtendedTextController textBlockRecrutableSeulement;

    /// <summary>
    /// Textblock - Scout
    /// </summary>
    public ExtendedTextController textblockScout;

    /// <summary>
    /// Textblock - Titre paramétrage
    /// </summary>
    public ExtendedTextController textblockTitreParametrage;

    /// <summary>
    /// Textblock - Exclure faible
    /// </summary>
    public ExtendedTextController textBlockExclureFaible;

    /// <summary>
    /// Textblock - Inclure agents libres
    /// </summary>
    public ExtendedTextController textBlockInclureAgentsLibres;

    /// <summary>
    /// Textblock - Statut
    /// </summary>
    public ExtendedTextController textBlockStatut;

    /// <summary>
    /// Textblock - Scout rapport
    /// </summary>
    public ExtendedTextController textBlockScoutRapport;

    /// <summary>
    /// Textblock - Choix pays
    /// </summary>
    public ExtendedTextController textBlockChoixPays;

    /// <summary>
    /// Textblock - Prix valeur
    /// </summary>
    public ExtendedTextController textBlockPrixValeur;

    /// <summary>
    /// Bouton - Envoyer
    /// </summary>
    public ExtendedButton boutonEnvoyer;

    /// <summary>
    /// ExtendedImageController - Image niveau moyen équipe
    /// </summary>
    public ExtendedImageController imageNiveauMoyenEquipe;

    /// <summary>
    /// ExtendedTextController - Texte equipe pro valeur
    /// </summary>
    public ExtendedTextController textBlockEquipesProValue;

    /// <summary>
    /// ExtendedTextController - Texte titre information pays
    /// </summary>
    public ExtendedTextController textBlockTitreInformationsPays;

    /// <summary>
    /// ComboBox - ScoutRapport
    /// </summary>
    public ComboBox comboBoxScoutRapport;

    /// <summary>
    /// ExtendedTextController - Explications Envoi
    /// </summary>
    public ExtendedTextController textBlockExplicationsEnvoi;

    /// <summary>
    /// GameObject - grille de rapports
    /// </summary>
    public GameObject GridGroupAffichageRapports;

    /// <summary>
    /// ComboBox - choix scout
    /// </summary>
    public ComboBox comboBoxScout;

    /// <summary>
    /// ExtendedTextController - Explications
    /// </summary>
    public ExtendedTextController textBlockExplications;

    /// <summary>
    /// Combobox - inclure agents libres
    /// </summary>
    public ComboBox comboBoxInclureAgentsLibres;

    /// <summary>
    /// ComboBox - statut
    /// </summary>
    public ComboBox comboBoxStatut;

    /// <summary>
    /// ComboBox - ChoixPays
    /// </summary>
    public ComboBox comboBoxChoixPays;

    /// <summary>
    /// ComboBox - Durée
    /// </summary>
    public ComboBox comboBoxDuree;

    /// <summary>
    /// NumericUpDownAgeMinimum
    /// </summary>
    public NumericStepper numericUpDownAgeMinimum;

    /// <summary>
    /// NumericUpDownAgeMaximum
    /// </summary>
    public NumericStepper numericUpDownAgeMaximum;

    /// <summary>
    /// Bordure Paramètres
    /// </summary>
    public GameObject BordureParametres;

    /// <summary>
    /// BordureInformationsPays
    /// </summary>
    public GameObject BordureInformationsPays;

    /// <summary>
    /// Position filters sent with the scout. boutonEnvoyer_Click refuses to send unless at least
    /// one of the five position boxes is checked.
    /// </summary>
    public ExtendedCheckbox checkBoxPosteAilier;
    public ExtendedCheckbox checkBoxPosteArriere;
    public ExtendedCheckbox checkBoxPosteInterieur;
    public ExtendedCheckbox checkBoxPosteMeneur;
    public ExtendedCheckbox checkBoxPostePivot;
    public ExtendedCheckbox checkBoxExclureFaible;
    public ExtendedCheckbox checkBoxRecrutableUniquement;

    /// <summary>
    /// Passed as both filter arguments of RechercherToutesLesEquipesDuPays when a country is
    /// clicked on the map.
    /// </summary>
    private const byte FILTRE_TOUS = 100;

    /// <summary>
    /// Shared map taken from GameController and reparented into this page. Its SelectedCountry is
    /// the destination used for both the cost and the send.
    /// </summary>
    MapController MapsWorld;

    /// <summary>
    /// Every non-null Scout1, Scout2 and Scout3 of the team staff, in that order. Option k of the
    /// report combo refers to scouts[k-1], because option 0 is the "all" entry.
    /// </summary>
    List<Scout> scouts;
    /// <summary>
    /// Subset of scouts whose IdPaysVisite is -1. The send combo indexes into it directly, and a
    /// scout is removed from it once sent.
    /// </summary>
    private List<Scout> scoutsDisponibles;
    /// <summary>
    /// Scout ids chosen in the report combo. Remplir empties it, and only
    /// ComboBoxScoutRapport_SelectionChanged fills it again.
    /// </summary>
    private List<int> idScoutsSelectionnes;
    /// <summary>
    /// Entry 0 is a placeholder Pays for "all", followed by the countries scouted by the selected
    /// scouts. Its order matches the options of comboBoxChoixPays.
    /// </summary>
    private List<Pays> listePaysLiesADesScouts;
    /// <summary>
    /// Embedded player grid created in Init. RemplirDatagrid passes the reported players to it as
    /// _joueursBloques.
    /// </summary>
    private SearchPlayerController _resultsScoutingDatagrid;
    /// <summary>
    /// Average level of the active teams in the clicked country, scaled to a percentage. It stays 0
    /// when the country has no active teams.
    /// </summary>
    private double niveauMoyen;
    /// <summary>
    /// Last cost computed by ReevaluerCoutTrajet. boutonEnvoyer_Click charges this value as it
    /// stands, so it must be recomputed whenever the country or duration changes.
    /// </summary>
    private double coutTrajet;
    /// <summary>
    /// True while at least one scout is available. It decides whether a map click opens
    /// BordureParametres.
    /// </summary>
    private bool estParametrable;
    /// <summary>
    /// Info panels created by InitialiserCarte, matched by scout id on send so that only the sent
    /// scout's panel changes availability.
    /// </summary>
    private List<InformationsScoutController> scouts_informations_uc;
    /// <summary>
    /// Set in Init. Remplir uses it to preselect the scout who ran that country report, and the
    /// report combo handler uses it once to preselect the country, then sets it back to 0.
    /// </summary>
    int _idRapportPaysAAfficher;
    /// <summary>
    /// Read only in Init, where a positive value opens the reports tab.
    /// </summary>
    int _idRapportIndividuelAAfficher;
    DateTime _dateRafraichissement;
    /// <summary>
    /// Team id captured in Init. CanStillBeDisplayed compares it with the current team, and Remplir
    /// uses it to load the staff.
    /// </summary>
    int _idEquipe;

    string femme = "";
    /// <summary>
    /// True only while RemplirBack is running Remplir. RemplirDatagrid then skips refilling the
    /// grid, whose own saved state is restored right afterwards.
    /// </summary>
    bool _isRemplirBack;

    public double NiveauMoyen { get => niveauMoyen; set => niveauMoyen = value; }

    #region Initialisation

    /// <summary>
    /// Stores the report ids, captures the team, localizes every static label and replaces the
    /// results grid. A positive value for either id switches to the reports tab.
    /// </summary>
    public void Init(int id_rapport_pays_a_afficher, int id_rapport_individuel_a_afficher)
    {
        _idRapportPaysAAfficher = id_rapport_pays_a_afficher;
        _idRapportIndividuelAAfficher = id_rapport_individuel_a_afficher;

        // Captured once here so that CanStillBeDisplayed can detect a later change of team.
        _idEquipe = Partie_Memoire.Equipe_id;

        try
        {
            textBlockAgeMinimum.Text = Localisation.GetStringFromResources("SCOUT_AGE_MINIMUM") + Localisation.GetColon();
            textBlockAgeMaximum.Text = Localisation.GetStringFromResources("SCOUT_AGE_MAXIMUM") + Localisation.GetColon();
            textBlockSexe.Text = Localisation.GetStringFromResources("TYPE_SEXE") + Localisation.GetColon();
            textBlockDuree.Text = Localisation.GetStringFromResources("LABEL_DUREE") + Localisation.GetColon();
            textBlockEquipesPro.Text = Localisation.GetStringFromResources("SEARCH_EQUIPE") + Localisation.GetColon();
            textBlocNiveauMoyen.Text = Localisation.GetStringFromResources("SCOUT_NIVEAU_MOYEN") + Localisation.GetColon();
            textBlockMeneur.Text = Localisation.GetStringFromResources("POSTE_MENEUR" + femme) + Localisation.GetColon();
            textBlockPosteAilier.Text = Localisation.GetStringFromResources("POSTE_AILIER" + femme) + Localisation.GetColon();
            textBlockPosteArriere.Text = Localisation.GetStringFromResources("POSTE_ARRIERE" + femme) + Localisation.GetColon();
            textBlockPosteInterieur.Text = Localisation.GetStringFromResources("POSTE_INTERIEUR" + femme) + Localisation.GetColon();
            textBlockPostePivot.Text = Localisation.GetStringFromResources("POSTE_PIVOT" + femme) + Localisation.GetColon();
            textBlockPrix.Text = Localisation.GetStringFromResources("SCOUT_COUT") + Localisation.GetColon();
            textBlockRecrutableSeulement.Text = Localisation.GetStringFromResources("SCOUT_EXCLURE_FORTS") + Localisation.GetColon();
            textblockScout.Text = Localisation.GetStringFromResources("TITRE_SCOUT") + Localisation.GetColon();
            textblockTitreParametrage.Text = Localisation.GetStringFromResources("SCOUT_ENVOI");
            textBlockExclureFaible.Text = Localisation.GetStringFromResources("SCOUT_EXCLURE_FAIBLE") + Localisation.GetColon();
            textBlockInclureAgentsLibres.Text = Localisation.GetStringFromResources("SCOUTING_FA") + Localisation.GetColon();
            textBlockStatut.Text = Localisation.GetStringFromResources("SCOUTING_STATUS") + Localisation.GetColon();

            boutonEnvoyer.SetText(Localisation.GetStringFromResources("SCOUT_ENVOYER"));

            tabControl.SetHeaders(new List<string>() { Localisation.GetStringFromResources("SCOUT_ENVOYER_SCOUT"), Localisation.GetStringFromResources("OBSERVER_RAPPORT") });

            textBlockScoutRapport.Text = Localisation.GetStringFromResources("TITRE_SCOUT") + Localisation.GetColon();
            textBlockChoixPays.Text = Localisation.GetStringFromResources("PAYS") + Localisation.GetColon();

            // Clears the container first, so that a repeated Init replaces the previous grid
            // instead of stacking a second one.
            GameController.This.Prefabs.ClearChildren(grid_datagrid);
            _resultsScoutingDatagrid = (Instantiate(GameController.This.Prefabs.SearchPlayers) as GameObject).GetComponent<SearchPlayerController>();
            // Starts the grid with an empty player list; RemplirDatagrid supplies its content
            // later.
            _resultsScoutingDatagrid.Init(0, false, false, new List<Joueur>(), null, true, true);
            GameController.This.Prefabs.ResetTransformStretch(_resultsScoutingDatagrid.gameObject);
            // Passing false keeps the local stretch settings just applied, instead of preserving
            // the world position under the new parent.
            _resultsScoutingDatagrid.transform.SetParent(grid_datagrid.transform, false);

            // A report passed from elsewhere is shown on the reports tab instead of the send tab.
            if (id_rapport_pays_a_afficher > 0 || id_rapport_individuel_a_afficher > 0)
            {
                tabControl.SelectedIndex = 1;
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed, so a failure part way through leaves the labels set
            // so far and possibly no grid.
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Init"));
        }
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }
    /// <summary>
    /// True only while the active team is still the one the page was opened for.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        return Partie_Memoire.Equipe_id == _idEquipe;
    }

    /// <summary>
    /// Rebuilds all page state from the team staff. Example: if Scout1 has IdPaysVisite 12 and
    /// Scout2 has -1, scouts is [Scout1, Scout2] and scoutsDisponibles is [Scout2]. It then fills
    /// every combo, builds the map and refreshes the report grid.
    /// </summary>
    public void Remplir()
    {
        try
        {
            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

            scouts = new List<Scout>();

            scoutsDisponibles = new List<Scout>();

            listePaysLiesADesScouts = new List<Pays>();

            idScoutsSelectionnes = new List<int>();

            Equipe club = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(_idEquipe);

            {
                Staff staff = club.StaffObjet;

                if (staff != null)
                {
                    if (staff.Scout1 != null)
                    {
                        scouts.Add(staff.Scout1);

                        // A value of -1 marks a scout with no visit in progress; only such scouts
                        // can be chosen for sending.
                        if (staff.Scout1.IdPaysVisite == -1)
                        {
                            scoutsDisponibles.Add(staff.Scout1);
                        }
                    }
                    if (staff.Scout2 != null)
                    {
                        scouts.Add(staff.Scout2);

                        if (staff.Scout2.IdPaysVisite == -1)
                        {
                            scoutsDisponibles.Add(staff.Scout2);
                        }
                    }
                    if (staff.Scout3 != null)
                    {
                        scouts.Add(staff.Scout3);

                        if (staff.Scout3.IdPaysVisite == -1)
                        {
                            scoutsDisponibles.Add(staff.Scout3);
                        }
                    }
                }
            }

            // Four slots: one "all" entry plus at most three staff scouts; the available list
            // needs only three.
            string[] textesScoutsboxTout = new string[4];
            string[] textesScoutsDisponiblesboxTout = new string[3];

            int indiceScoutSelectionnee = 0;
            int idScoutApparaissantSelectionne = 0;

            // When opened for a country report, the scout who ran it is preselected in the report
            // combo.
            if (_idRapportPaysAAfficher > 0)
            {
                ScoutingPays scoutingPays = LibSVC.Scouting.Scouting_SVC.RechercherUneOperationDeScoutingDansUnPays(_idRapportPaysAAfficher);

                if (scoutingPays != null)
                {
                    idScoutApparaissantSelectionne = scoutingPays.ScoutId;
                }
            }

            List<ComboBox.OptionData> listcombobox = new List<ComboBox.OptionData>();

            textesScoutsboxTout[0] = Localisation.GetStringFromResources("SCOUT_TOUS");

            listcombobox.Add(new ComboBox.OptionData(textesScoutsboxTout[0]));

            // Starts at 1 because option 0 is "all". Option i gets scouts[i-1] and is selected
            // only if that scout's id matches the requested report's scout.
            for (int i = 1; i <= scouts.Count; ++i)
            {
                textesScoutsboxTout[i] = scouts[i - 1].NomComplet;

                listcombobox.Add(new ComboBox.OptionData(textesScoutsboxTout[i]) { isSelected = idScoutApparaissantSelectionne == scouts[i - 1].Id });
            }

            // If no scout matched, for example when no report id was given, the "all" entry is
            // selected instead.
            if (listcombobox.Where(u => u.isSelected).Count() == 0)
            {
                listcombobox[0].isSelected = true;
            }

            List<ComboBox.OptionData> listcomboboxDisponibles = new List<ComboBox.OptionData>();

            for (int i = 0; i < scoutsDisponibles.Count; ++i)
            {
                // The first available scout is preselected, and its option order follows
                // scoutsDisponibles for boutonEnvoyer_Click.
                listcomboboxDisponibles.Add(new ComboBox.OptionData(scoutsDisponibles[i].NomComplet) { isSelected = i == 0 });
                textesScoutsDisponiblesboxTout[i] = scoutsDisponibles[i].NomComplet;
            }

            // With no scouts at all, the reports area is hidden and the same OBSERVER_POPUP_3 text
            // explains both tabs.
            if (scouts.Count > 0)
            {
                comboBoxScoutRapport.ClearItems();
                comboBoxScoutRapport.AddItems(listcombobox);

                GridGroupAffichageRapports.gameObject.SetActive(true);

                textBlockExplicationsEnvoi.gameObject.SetActive(false);
            }
            else
            {
                textBlockExplicationsEnvoi.gameObject.SetActive(true);

                textBlockExplicationsEnvoi.Text = Localisation.GetStringFromResources("OBSERVER_POPUP_3");

                textBlockExplications.Text = Localisation.GetStringFromResources("OBSERVER_POPUP_3");
                textBlockExplications.gameObject.SetActive(true);

                GridGroupAffichageRapports.gameObject.SetActive(false);
            }

            // estParametrable follows availability, so map clicks open the send parameters only
            // when a scout can actually go.
            if (scoutsDisponibles.Count > 0)
            {
                comboBoxScout.ClearItems();
                comboBoxScout.AddItems(listcomboboxDisponibles);

                estParametrable = true;
            }
            else
            {
                estParametrable = false;

                // Scouts exist but all are away, so the send tab explains this with
                // OBSERVER_POPUP_5 instead of the no-scout message.
                if (scouts.Count != 0)
                {
                    textBlockExplicationsEnvoi.gameObject.SetActive(true);

                    textBlockExplicationsEnvoi.Text = Localisation.GetStringFromResources("OBSERVER_POPUP_5");
                }
            }

            // Sex options in the order all, male, female. The index checks in the send and sex
            // handlers rely on this order.
            string[] textesposteboxTout = new string[3];

            List<ComboBox.OptionData> listcomboxposte = new List<ComboBox.OptionData>();

            textesposteboxTout[0] = Localisation.GetStringFromResources("SCOUT_TOUS");

            textesposteboxTout[1] = Localisation.GetStringFromResources("SEXE_MASCULIN");

            textesposteboxTout[2] = Localisation.GetStringFromResources("SEXE_FEMININ");

            foreach (var item in textesposteboxTout)
            {
                listcomboxposte.Add(new ComboBox.OptionData(item));
            }            

            // Free-agent options: 0 include, 1 exclude, 2 only. The selected index is cast to byte
            // and passed to EnvoyerUnScoutDansUnPays.
            string[] textesPourcentagesboxTout = new string[3];
            textesPourcentagesboxTout[0] = Localisation.GetStringFromResources("SCOUTING_FA_INCLUDE");
            textesPourcentagesboxTout[1] = Localisation.GetStringFromResources("SCOUTING_FA_EXCLUDE");
            textesPourcentagesboxTout[2] = Localisation.GetStringFromResources("SCOUTING_FA_ONLY");

            List<ComboBox.OptionData> listcomboxFreeAgents = new List<ComboBox.OptionData>();

            foreach (var item in textesPourcentagesboxTout)
            {
                listcomboxFreeAgents.Add(new ComboBox.OptionData(item));
            }

            // Including free agents is the default choice.
            listcomboxFreeAgents[0].isSelected = true;

            comboBoxInclureAgentsLibres.ClearItems();
            comboBoxInclureAgentsLibres.AddItems(listcomboxFreeAgents);

            // Status options: 0 any, 1 pro, 2 junior. The selected index is sent as a byte, and
            // comboBoxSexe_SelectionChanged rewrites the texts of options 1 and 2.
            string[] textesStatusBoxTout = new string[3];
            textesStatusBoxTout[0] = Localisation.GetStringFromResources("SCOUTING_STATUS_ANY");
            textesStatusBoxTout[1] = Localisation.GetStringFromResources("PLAYER_STATUS_PRO");
            textesStatusBoxTout[2] = Localisation.GetStringFromResources("PLAYER_STATUS_JUNIOR");

            List<ComboBox.OptionData> listcomboxStatus = new List<ComboBox.OptionData>();

            foreach (var item in textesStatusBoxTout)
            {
                listcomboxStatus.Add(new ComboBox.OptionData(item));
            }

            // Clamps an unset index of -1 to 0, which RemplirDatagrid reads as "all countries".
            comboBoxChoixPays.SelectedIndex = Math.Max(0, comboBoxChoixPays.SelectedIndex);
            // Shows the preselected scout; FindIndex returns -1 when nothing matches, which
            // Math.Max turns into option 0.
            comboBoxScoutRapport.SelectedIndex = indiceScoutSelectionnee = Math.Max(0, listcombobox.FindIndex(u => u.isSelected));

            comboBoxDuree.ClearItems();
            List<ComboBox.OptionData> listcomboboxDuree = new List<ComboBox.OptionData>();
            // Options "1" to "6". Their text is parsed as a month count in ReevaluerCoutTrajet and
            // as the duration in the send call, and "1" is preselected.
            for (int i = 1; i < 7; ++i)
            {
                listcomboboxDuree.Add(new ComboBox.OptionData(i.ToString()) { isSelected = i == 1 }); //6mois
            }
            comboBoxDuree.AddItems(listcomboboxDuree);

            // Defaults the sex filter to the club's own sex, and to "all" when the sex is neither
            // value.
            if (club != null)
            {
                switch (club.Sexe)
                {
                    case (byte)Sexe.MASCULIN:
                        listcomboxposte[1].isSelected = true;
                        break;
                    case (byte)Sexe.FEMININ:
                        listcomboxposte[2].isSelected = true;
                        break;
                    default:
                        listcomboxposte[0].isSelected = true;
                        break;
                }

                // Only an EquipeClub has a recruitment type. AGENTS_LIBRES_UNIQUEMENT preselects
                // status index 2, the two PRINCIPAL modes preselect index 1, and any other type
                // preselects index 0.
                if (club is EquipeClub)
                {
                    switch (((EquipeClub)club).TypeRecrutement)
                    {
                        case (byte)TypeRecrutementEquipeClub.AGENTS_LIBRES_UNIQUEMENT:
                            listcomboxStatus[2].isSelected = true;
                            break;
                        case (byte)TypeRecrutementEquipeClub.PRINCIPAL_UNIQUEMENT:
                        case (byte)TypeRecrutementEquipeClub.PRINCIPAL_PUIS_AGENTS_LIBRES:
                            listcomboxStatus[1].isSelected = true;
                            break;
                        default:
                            listcomboxStatus[0].isSelected = true;
                            break;
                    }
                }
            }
            else
            {
                // Without a club, both filters fall back to their first option.
                listcomboxposte[0].isSelected = true;
                listcomboxStatus[0].isSelected = true;
            }
            // The status and sex lists are added only now because the club branch above sets their
            // isSelected flags first.
            comboBoxStatut.ClearItems();
            comboBoxStatut.AddItems(listcomboxStatus);

            comboBoxSexe.ClearItems();
            comboBoxSexe.AddItems(listcomboxposte);

            // The map is built before the grid. Because idScoutsSelectionnes was just emptied,
            // RemplirDatagrid finds reports only if ComboBoxScoutRapport_SelectionChanged has
            // refilled it.
            InitialiserCarte();

            RemplirDatagrid();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
        }

    }

    /// <summary>
    /// Restores a saved page. Remplir rebuilds everything while the flag stops the grid refill,
    /// then the grid's saved state and the tab index are put back.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        _isRemplirBack = true;

        Remplir();

        _isRemplirBack = false;

        if (_resultsScoutingDatagrid != null && state.VariablesToRemember.ContainsKey("_resultsScoutingDatagrid"))
        {
            _resultsScoutingDatagrid.RemplirBack((StateUserControl)state.VariablesToRemember["_resultsScoutingDatagrid"]);
        }

        // The "tabControl" key is always written by GetState, so a state from GetState always has
        // it.
        tabControl.SelectedIndex = Convert.ToInt32(state.VariablesToRemember["tabControl"]);
    }

    /// <summary>
    /// Saves the grid state, when a grid exists, and the selected tab under the keys that
    /// RemplirBack reads.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl returnValue = new StateUserControl();

        if(_resultsScoutingDatagrid != null)
        {
            returnValue.AddVariableToRemember("_resultsScoutingDatagrid", _resultsScoutingDatagrid.GetState());
        }

        returnValue.AddVariableToRemember("tabControl", tabControl.SelectedIndex);

        return returnValue;
    }

    #endregion

    #region Méthodes privées

    /// <summary>
    /// Decides which map countries can be clicked. A country is enabled if it is a non-composite
    /// country or the United Kingdom, or if it hosts a club championship or is a component of such
    /// a country. The method also marks countries with scouts present and recreates the scout info
    /// panels.
    /// </summary>
    private void InitialiserCarte()
    {
        try
        {
            // Composite countries are excluded except ROYAUME_UNI, which stays selectable as a
            // whole.
            List<Pays> tousLesPays = LibSVC.Geographie.Pays_SVC.RechercherTousLesPays(false).Where(u => u.EstCeUnPaysCompose == false || u.Id == (int)EnumPays.ROYAUME_UNI).ToList();
            List<int> listCarteAAnimer = new List<int>();

            //Dictionnary days compétitions par pays je veux récupérer la liste des pays

            var dictionarycompetitionparpays = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false).Where(u => u.ChampionnatPays > 0).GroupBy(u => u.ChampionnatPays).Select(u => new { paysobjet = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(u.Key) }).ToList();


            // For each championship country, adds its component countries and then itself, without
            // duplicates. Example: a country 5 with components [7, 8] adds 7, 8 and then 5.
            for (int paysID = 0; paysID < dictionarycompetitionparpays.Count; ++paysID)
            {
                foreach (int paysComposant in dictionarycompetitionparpays[paysID].paysobjet.PaysQuiComposent)
                {
                    if ((listCarteAAnimer.Where(u => u == paysComposant)).Count() == 0)
                    {
                        listCarteAAnimer.Add(paysComposant);
                    }
                }

                if (listCarteAAnimer.Contains(dictionarycompetitionparpays[paysID].paysobjet.Id) == false)
                {
                    listCarteAAnimer.Add(dictionarycompetitionparpays[paysID].paysobjet.Id);
                }
            }

            // The map is shared through GameController, so it is reset and reparented under this
            // page each time.
            MapsWorld = GameController.This.MapWorld;
            MapsWorld.DisplayTooltipCountry = true;

            GridElement gridElementCarte = MapsWorld.GetComponent<GridElement>();

            // Places the map in row 1, column 0 of the grid layout.
            gridElementCarte.row = 1;
            gridElementCarte.column = 0;
            gridElementCarte.margin = MarginTypes.Default;

            MapsWorld.ResetMap();
            MapsWorld.transform.SetParent(gridCarte.transform, false);

            RectTransform rect_transform = MapsWorld.transform as RectTransform;
            // Zero offsets make the map fill its parent's anchor area.
            rect_transform.offsetMax = Vector2.zero;
            rect_transform.offsetMin = Vector2.zero;

            MapsWorld.gameObject.SetActive(true);

            foreach (CountryController country in MapsWorld.ListCountriesMap)
            {
                // Enabled countries get the click handler and their Pays as tag; all other
                // countries are disabled and their hover callbacks cleared.
                if (tousLesPays.Where(u => u.Id == country.PaysObjet.Id).Count() > 0 || listCarteAAnimer.Where(u => u == country.PaysObjet.Id).Count() > 0)
                {
                    country.SetState(StateCountry.Normal);

                    country.LeftClick = OnElementCarteClique;

                    country.Tag = country.PaysObjet;
                }
                else
                {
                    country.SetState(StateCountry.Disabled);

                    country.MouseEnter = null;
                    country.MouseLeave = null;
                }
            }

            

            // Only ids from tousLesPays go here; championship-only countries are enabled above but
            // are not added to this list.
            MapsWorld.listePaysInteragissants = tousLesPays.Select(u => u.Id).ToList();

            // A positive IdPaysVisite marks the country where that scout currently is.
            foreach (Scout scout in scouts)
            {
                if (scout.IdPaysVisite > 0)
                {
                    MapsWorld.TransformerPaysEnPaysScoute(scout.IdPaysVisite);
                }
            }

            MapsWorld.SelectionnerUnPaysAleatoirement();

            scouts_informations_uc = new List<InformationsScoutController>();
            // Removes only the children that carry an InformationsScoutController; Unity's Destroy
            // takes effect at the end of the frame.
            foreach (Transform child in gridInformationScouts.transform)
            {
                InformationsScoutController informationscoutccontroler = child.GetComponent<InformationsScoutController>();

                if (informationscoutccontroler != null)
                {
                    Destroy(child.gameObject);
                }
            }

            for (int i = 0; i < scouts.Count; ++i)
            {
                InformationsScoutController informationScoutController = Instantiate(GameController.This.Prefabs.InformationScoutTemplate).GetComponent<InformationsScoutController>();

                // The last argument is true when the screen is narrower than 1400 pixels.
                informationScoutController.Init(scouts[i], false, false, Screen.width < 1400);
                informationScoutController.Remplir();

                GridElement grid_element = informationScoutController.GetComponent<GridElement>();

                grid_element.row = 0;
                // Panels use even columns, leaving a column between each pair: three scouts occupy
                // columns 0, 2 and 4.
                grid_element.column = 2 * i;

                grid_element.margin = MarginTypes.Default;

                informationScoutController.transform.SetParent(gridInformationScouts.transform, false);

                scouts_informations_uc.Add(informationScoutController);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserCarte"));
        }
    }


    /// <summary>
    /// Collects non-automatic reports by the selected scouts in the chosen countries and passes
    /// their players to the grid as blocked players. The explanation text is shown instead of the
    /// grid when no report is found.
    /// </summary>
    private void RemplirDatagrid()
    {
        try
        {
            List<int> idDesPaysScoutes = new List<int>();

            // Index 0 means all countries. Any other index means only the Pays stored as the
            // selected option's tag.
            if (comboBoxChoixPays.SelectedIndex > 0)
            {
                Pays paysChoisi = (Pays)comboBoxChoixPays.SelectedItem.Tag;

                idDesPaysScoutes.Add(paysChoisi.Id);
            }
            else
            {
                // Copies every entry, including the placeholder at index 0.
                for (int i = 0; i < listePaysLiesADesScouts.Count; ++i)
                {
                    idDesPaysScoutes.Add(listePaysLiesADesScouts[i].Id);
                }
            }          

            int compteur = 0;

            List<Joueur> joueursBloque = new List<Joueur>();

            // Runs no iterations while idScoutsSelectionnes is empty, leaving compteur at 0 and
            // the list empty.
            for (int i = 0; i < idScoutsSelectionnes.Count; ++i)
            {
                List<RapportScouting> rapportsScouting = Scouting_SVC.RechercherTousLesRapportsLiesADesPaysPourUnScout(idScoutsSelectionnes[i], idDesPaysScoutes).Where(u => u.IsRapportAutomatique == false).ToList();

                for (int j = 0; j < rapportsScouting.Count; ++j)
                {
                    // Adds one entry per report, so a player covered by two reports appears twice.
                    joueursBloque.Add(Joueurs_SVC.RechercherJoueurParId(rapportsScouting[j].IdJoueur));
                }

                // Counts reports rather than distinct players; a zero count switches to the "no
                // report" message.
                compteur += rapportsScouting.Count;
            }

            // Assigned before Remplir so that the grid's refill sees the new list.
            _resultsScoutingDatagrid._joueursBloques = joueursBloque;

            // Skipped during RemplirBack because the grid restores its own saved state afterwards.
            if(_isRemplirBack == false)
            {
                _resultsScoutingDatagrid.Remplir();
            }

            if (compteur > 0)
            {
                grid_datagrid.gameObject.SetActive(true);
                textBlockExplications.gameObject.SetActive(false);
            }
            else
            {
                grid_datagrid.gameObject.SetActive(false);
                textBlockExplications.gameObject.SetActive(true);

                textBlockExplications.Text = Localisation.GetStringFromResources("SCOUT_AUCUN_RAPPORT_DISPONIBLE");
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirDatagrid"));
        }
    }



    #endregion

    #region Méthodes publics

    /// <summary>
    /// Rebuilds the selected scout ids from the report combo, then lists the countries they scouted
    /// in comboBoxChoixPays. That combo is hidden when those scouts have scouted no country.
    /// </summary>
    public void ComboBoxScoutRapport_SelectionChanged(ComboBox comboBox, ComboBox.OptionData item)
    {
        idScoutsSelectionnes = new List<int>();

        int index = comboBoxScoutRapport.SelectedIndex;

        // Index 0 selects every scout and index k selects scouts[k-1]. An index of -1 is reset to
        // 0, but this call then continues with an empty list.
        switch (index)
        {
            case -1:
                comboBoxScoutRapport.SelectedIndex = 0;
                break;
            case 0:
                idScoutsSelectionnes.AddRange(scouts.Select(u => u.Id).ToList());
                break;
            default:
                // Guards against an index past the end of scouts; such an index selects nothing.
                if (scouts.Count > index - 1)
                {
                    idScoutsSelectionnes.Add(scouts[index - 1].Id);
                }
                break;
        }

        listePaysLiesADesScouts = new List<Pays>();

        List<Pays> pays = Scouting_SVC.RechercherPaysScoutesParDesScouts(idScoutsSelectionnes);

        // The placeholder goes first so that option 0 means "all countries", matching the
        // SelectedIndex > 0 test in RemplirDatagrid.
        listePaysLiesADesScouts.Add(new Pays(Localisation.GetStringFromResources("SCOUT_TOUS")));

        comboBoxChoixPays.ClearItems();

        // With no scouted countries, the combo stays cleared and listePaysLiesADesScouts holds
        // only the placeholder.
        if (pays.Count > 0)
        {
            int indexPaysSelectionne = 0;
            int paysIdSelectionne = 0;

            // The report's country is preselected only once, then the id is cleared so that later
            // scout changes do not force it again.
            if (_idRapportPaysAAfficher > 0)
            {
                ScoutingPays scoutingPays = LibSVC.Scouting.Scouting_SVC.RechercherUneOperationDeScoutingDansUnPays(_idRapportPaysAAfficher);

                if (scoutingPays != null)
                {
                    paysIdSelectionne = scoutingPays.PaysId;
                }

                _idRapportPaysAAfficher = 0;
            }

            foreach (Pays p in pays)
            {
                listePaysLiesADesScouts.Add(p);
            }

            List<ComboBox.OptionData> options = new List<ComboBox.OptionData>();

            foreach(var listePaysLieScout in listePaysLiesADesScouts)
            {
                // Each option carries the country flag and the Pays object itself as its tag;
                // RemplirDatagrid casts that tag back.
                options.Add(new ComboBox.OptionData(listePaysLieScout.NomPays, LibTRANSVERSE.Helper.ImageExtensions.LoadImage(LibSVC.Geographie.Pays_SVC.GetDrapeauLink(listePaysLieScout)), listePaysLieScout) { isSelected = listePaysLieScout.Id == paysIdSelectionne });
            }

            comboBoxChoixPays.AddItems(options);

            // Falls back to option 0 ("all") when no country matched.
            comboBoxChoixPays.SelectedIndex = indexPaysSelectionne = Math.Max(0, options.FindIndex(u => u.isSelected));

            textBlockChoixPays.gameObject.SetActive(true);
            comboBoxChoixPays.gameObject.SetActive(true);
        }
        else
        {
            textBlockChoixPays.gameObject.SetActive(false);
            comboBoxChoixPays.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes the report grid for the newly chosen country.
    /// </summary>
    public void ComboBoxChoixPays_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
    {
        RemplirDatagrid();
    }

    /// <summary>
    /// Returns a fixed identifier for this page.
    /// </summary>
    public override string ToString()
    {
        return "observer_joueur";
    }

    /// <summary>
    /// Sends the chosen available scout to the selected map country with the current filters. It
    /// then charges coutTrajet to the club, updates the scout panel and the available list, and
    /// resets the send area.
    /// </summary>
    public void boutonEnvoyer_Click()
    {
        try
        {
            // All five positions unchecked would send a scout with no position to look for, so a
            // popup asks the user to check at least one.
            if (!checkBoxPosteAilier.IsChecked && !checkBoxPosteArriere.IsChecked && !checkBoxPosteInterieur.IsChecked && !checkBoxPosteMeneur.IsChecked && !checkBoxPostePivot.IsChecked)
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("FEEDBACK_COCHER_AU_MOINS_UN"), Localisation.GetStringFromResources("POPUP_INFO"));
            }
            else
            {
                Scout scoutChoisi;
                byte sexeChoisi;

                EquipeClub club = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

                // Indexes 0 and 1 map directly, and any other index maps to the third entry, so
                // the combo order must match scoutsDisponibles. A missing entry throws and is
                // logged.
                if (comboBoxScout.SelectedIndex == 0)
                {
                    scoutChoisi = scoutsDisponibles[0];
                }
                else if (comboBoxScout.SelectedIndex == 1)
                {
                    scoutChoisi = scoutsDisponibles[1];
                }
                else
                {
                    scoutChoisi = scoutsDisponibles[2];
                }


                // Index 0 means all, 1 male and anything higher female, following the option order
                // built in Remplir.
                if (comboBoxSexe.SelectedIndex == 0)
                {
                    sexeChoisi = (byte)EnumSexeNames.TOUS;

                }
                else if (comboBoxSexe.SelectedIndex == 1)
                {
                    sexeChoisi = (byte)EnumSexeNames.MASCULIN;
                }
                else
                {
                    sexeChoisi = (byte)EnumSexeNames.FEMININ;
                }

                // The string derived from the scout's sex is appended to the feedback resource key
                // below.
                string tf = LibSVC.Design.Design_SVC.RechercherStringSexe(scoutChoisi.Sexe);

                // The duration is parsed from the option text (1 to 6). The free-agent and status
                // indexes are sent as bytes, matching the option orders set up in Remplir.
                LibSVC.Scouting.Scouting_SVC.EnvoyerUnScoutDansUnPays(scoutChoisi, MapsWorld.SelectedCountry.PaysObjet, Convert.ToInt32((comboBoxDuree.SelectedItem.text).ToString()),
                numericUpDownAgeMinimum.Value, numericUpDownAgeMaximum.Value, sexeChoisi, checkBoxPosteAilier.IsChecked, checkBoxPosteArriere.IsChecked, checkBoxPosteInterieur.IsChecked, checkBoxPosteMeneur.IsChecked, checkBoxPostePivot.IsChecked, checkBoxExclureFaible.IsChecked, checkBoxRecrutableUniquement.IsChecked, (byte)comboBoxInclureAgentsLibres.SelectedIndex, (byte)comboBoxStatut.SelectedIndex);


                //Le pays est marqué déjà visité!
                MapsWorld.TransformerPaysEnPaysScoute(MapsWorld.SelectedCountry.PaysObjet.Id);

                // The cost is charged as a negative integer, both as a transaction and in the
                // budget. Convert.ToInt32 rounds to the nearest integer, with ties going to even:
                // 1234.5 becomes 1234 and 1235.5 becomes 1236.
                LibSVC.Equipes.Clubs.Banque_SVC.addTransaction(club.IdEquipe, (byte)TransactionsTypesNames.PAYMENT_SCOUTS, Partie_Memoire.DateActuelle, -Convert.ToInt32(coutTrajet));

                LibSVC.Equipes.Clubs.Budgets_SVC.MiseAJourBudgetActuelEquipe(club, -Convert.ToInt32(coutTrajet));

                // Only the panel whose scout id matches the sent scout changes its availability.
                for (int i = 0; i < scouts_informations_uc.Count; ++i)
                {
                    if (scoutChoisi.Id == scouts_informations_uc[i].scout.Id)
                    {
                        scouts_informations_uc[i].ChangerDisponibiliteScout();
                    }
                }

                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("SCOUT_FEEDBACK_ENVOI" + tf) , Localisation.GetStringFromResources("POPUP_INFO"));

                string[] texteScoutDisponibleboxTouts = new string[3];

                List<ComboBox.OptionData> listcomboboxDisponibles = new List<ComboBox.OptionData>();

                // The sent scout leaves the available list, and the send combo is rebuilt from
                // what remains with the first entry preselected.
                scoutsDisponibles.Remove(scoutChoisi);

                for (int i = 0; i < scoutsDisponibles.Count; ++i)
                {
                    texteScoutDisponibleboxTouts[i] = scoutsDisponibles[i].NomComplet;
                    listcomboboxDisponibles.Add(new ComboBox.OptionData(texteScoutDisponibleboxTouts[i]) { isSelected = i == 0 });
                }

                // Clearing SelectedCountry and hiding the parameters makes the user click a
                // country again before the next send.
                if (scoutsDisponibles.Count > 0)
                {
                    comboBoxScout.ClearItems();
                    comboBoxScout.AddItems(listcomboboxDisponibles);

                    estParametrable = true;

                    MapsWorld.SelectedCountry = null;

                    BordureParametres.gameObject.SetActive(false);

                    textBlockExplicationsEnvoi.gameObject.SetActive(false);
                }
                else
                {
                    // No scout is left, so map clicks will no longer open the parameters, and the
                    // explanation text replaces them.
                    estParametrable = false;

                    BordureParametres.gameObject.SetActive(false);

                    textBlockExplicationsEnvoi.gameObject.SetActive(true);

                    if (scouts.Count > 0)
                    {
                        textBlockExplicationsEnvoi.Text = Localisation.GetStringFromResources("OBSERVER_POPUP_5");
                    }
                    else
                    {
                        textBlockExplicationsEnvoi.Text = Localisation.GetStringFromResources("OBSERVER_POPUP_3");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("boutonEnvoyer_Click"));
        }
    }

    /// <summary>
    /// Keeps minimum at or below maximum by raising the maximum: with a minimum of 25 and a maximum
    /// of 22, the maximum becomes 25. Nothing happens if the maximum stepper is not assigned.
    /// </summary>
    public void numericUpDownAgeMinimum_ValeurChanged(NumericStepper stepper, int value)
    {
        try
        {
            if (numericUpDownAgeMaximum != null)
            {
                if (numericUpDownAgeMinimum.Value > numericUpDownAgeMaximum.Value)
                {
                    numericUpDownAgeMaximum.Value = numericUpDownAgeMinimum.Value;
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("numericUpDownAgeMinimum_ValeurChanged"));
        }
    }

    /// <summary>
    /// Mirror of the minimum handler: lowering the maximum below the minimum pulls the minimum down
    /// to the same value.
    /// </summary>
    public void numericUpDownAgeMaximum_ValeurChanged(NumericStepper stepper, int value)
    {
        try
        {
            if (numericUpDownAgeMinimum != null)
            {
                if (numericUpDownAgeMaximum.Value < numericUpDownAgeMinimum.Value)
                {
                    numericUpDownAgeMinimum.Value = numericUpDownAgeMaximum.Value;
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("numericUpDownAgeMaximum_ValeurChanged"));
        }
    }

    #endregion

    /// <summary>
    /// The trip cost depends on the duration, so it is recomputed here.
    /// </summary>
    public void comboBoxDuree_SelectionChanged(ComboBox comboBox, ComboBox.OptionData item)
    {
        ReevaluerCoutTrajet();
    }

    /// <summary>
    /// Handles a click on an enabled map country. It restores the previous selection's colour,
    /// selects and highlights the new country, and shows its active team count and average level.
    /// When a scout is available, it opens the parameters and recomputes the cost.
    /// </summary>
    private void OnElementCarteClique(RectTransform rectTransform, object controller, object tag)
    {
        try
        {
            // The previously selected country goes back to Green if a scout is there, otherwise to
            // Normal.
            if(MapsWorld.SelectedCountry != null)
            {
                foreach(var pays in MapsWorld.ListCountriesMap)
                {
                    if(pays.PaysObjet.Id == MapsWorld.SelectedCountry.PaysObjet.Id)
                    {
                        if(scouts.Where(u => u.IdPaysVisite == MapsWorld.SelectedCountry.PaysObjet.Id).Count() > 0)
                        {
                            pays.SetState(StateCountry.Green);
                        }
                        else
                        {
                            pays.SetState(StateCountry.Normal);
                        }
                    }
                }
            }

            //Le pays est marqué déjà visité!
            foreach(Scout scout in scouts)
            {
                if(scout.IdPaysVisite > 0)
                {
                    MapsWorld.TransformerPaysEnPaysScoute(scout.IdPaysVisite);
                }
            }

            MapsWorld.SelectedCountry = (CountryController)controller;

            foreach(var pays in MapsWorld.ListCountriesMap)
            {
                if(pays.PaysObjet.Id == MapsWorld.SelectedCountry.PaysObjet.Id)
                {
                    pays.SetState(StateCountry.Green);
                }
            }

            BordureInformationsPays.gameObject.SetActive(true);//Afficher bordure

            textBlockTitreInformationsPays.Text = MapsWorld.SelectedCountry.PaysObjet.NomPays;

            // Only active teams count toward both the team total and the average level.
            List<EquipeClub> equipesPay = LibSVC.Equipes.EquipesClubs_SVC.RechercherToutesLesEquipesDuPays(MapsWorld.SelectedCountry.PaysObjet.Id, FILTRE_TOUS, FILTRE_TOUS).Where(u => u.IsEquipeActive).ToList();

            textBlockEquipesProValue.Text = equipesPay.Count().ToString();

            niveauMoyen = 0;

            if(equipesPay.Count > 0)
            {
                foreach(EquipeClub equipe in equipesPay)
                {
                    niveauMoyen += LibSVC.Equipes.EquipesClubs_SVC.GetMoyenneEquipe(equipe.IdEquipe);
                }

                // Takes the mean of the team averages, then treats it as a 20-point scale and
                // converts it to a percentage: team averages 12 and 14 give 13, which becomes 65.
                niveauMoyen /= equipesPay.Count;

                niveauMoyen = (niveauMoyen / 20) * 100;
            }

            // With no active team, niveauMoyen stays 0 and the star image is the one for 0
            // percent.
            imageNiveauMoyenEquipe.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(niveauMoyen).texture);

            if (scoutsDisponibles.Count > 0)
            {
                // The parameters open only when estParametrable is true, but the cost is
                // recomputed whenever a scout is available.
                if (estParametrable)
                {
                    BordureParametres.gameObject.SetActive(true);
                }

                ReevaluerCoutTrajet();
            }
            else
            {
                BordureParametres.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("OnElementCarteClique"));
        }
    }

    /// <summary>
    /// Réévaluer cout trajet
    /// </summary>
    private void ReevaluerCoutTrajet()
    {
        try
        {
            // Does nothing when there is no duration, no map or no selected country, so coutTrajet
            // and its label keep their previous values.
            if (comboBoxDuree.SelectedIndex >= 0 && MapsWorld != null && MapsWorld.SelectedCountry != null)
            {
                ComboBox.OptionData optionSelectionne = comboBoxDuree.SelectedItem;

                DateTime dateDepart = Partie_Memoire.DateActuelle;

                // The return date is the current date plus the selected number of months, for
                // example 3 months for the option "3".
                DateTime dateRetour = Partie_Memoire.DateActuelle.AddMonths(Convert.ToInt32(((optionSelectionne.text).ToString())));

                // The trip starts from the city of the player's team.
                Ville villeOriginale = LibSVC.Geographie.Villes_SVC.RechercherVilleParId(LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).IdVille);

                List<Ville> villesDesPaysVisite = LibSVC.Geographie.Villes_SVC.RechercherToutesLesVillesDuPays(MapsWorld.SelectedCountry.PaysObjet.Id);

                // A country with no cities of its own, such as a composite one, uses the cities of
                // its component countries.
                if (villesDesPaysVisite.Count == 0 )
                {
                    foreach (int paysId in MapsWorld.SelectedCountry.PaysObjet.PaysQuiComposent)
                    {
                        villesDesPaysVisite.AddRange(LibSVC.Geographie.Villes_SVC.RechercherToutesLesVillesDuPays(paysId));
                    }
                }

                // The first city in the list is the destination. If the list is empty, this
                // throws, the error is logged and the previous cost is kept.
                Ville villeDestination = villesDesPaysVisite[0];

                coutTrajet = LibSVC.Scouting.Scouting_SVC.EvaluerCoutDepartDansUnPays(villeOriginale, villeDestination, dateDepart, dateRetour);

                // The cost is shown converted to the current currency and followed by the currency
                // abbreviation.
                textBlockPrixValeur.Text = LibTRANSVERSE.Helper.Utils.Pointf(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(coutTrajet)) + " " + LibSVC.Devises.Devises_SVC.GetAbreviationDevise();
            } 
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ReevaluerCoutTrajet"));
        }
    }

    /// <summary>
    /// Relabels the filter texts for the chosen sex. Index 0 or 1 selects masculine and index 2
    /// feminine, and the resulting string is appended to the position and filter resource keys.
    /// </summary>
    public void comboBoxSexe_SelectionChanged(ComboBox comboBox, ComboBox.OptionData item)
    {
        try
        {
            byte sexe = (byte)EnumSexeNames.TOUS;

            if(comboBoxSexe.SelectedIndex <= 1)
            {
                sexe = (byte)Sexe.MASCULIN;
            }
            else
            {
                sexe = (byte)Sexe.FEMININ;
            }

            string tf = LibSVC.Design.Design_SVC.RechercherStringSexe(sexe);

            textBlockAgeMinimum.Text = Localisation.GetStringFromResources("SCOUT_AGE_MINIMUM") + Localisation.GetColon();
            textBlockAgeMaximum.Text = Localisation.GetStringFromResources("SCOUT_AGE_MAXIMUM") + Localisation.GetColon();
            textBlockSexe.Text = Localisation.GetStringFromResources("TYPE_SEXE") + Localisation.GetColon();
            textBlockDuree.Text = Localisation.GetStringFromResources("LABEL_DUREE") + Localisation.GetColon();
            textBlockEquipesPro.Text = Localisation.GetStringFromResources("SEARCH_EQUIPE") + Localisation.GetColon();
            textBlocNiveauMoyen.Text = Localisation.GetStringFromResources("SCOUT_NIVEAU_MOYEN") + Localisation.GetColon();
            textBlockMeneur.Text = Localisation.GetStringFromResources("POSTE_MENEUR" + tf) + Localisation.GetColon();
            textBlockPosteAilier.Text = Localisation.GetStringFromResources("POSTE_AILIER" + tf) + Localisation.GetColon();
            textBlockPosteArriere.Text = Localisation.GetStringFromResources("POSTE_ARRIERE" + tf) + Localisation.GetColon();
            textBlockPosteInterieur.Text = Localisation.GetStringFromResources("POSTE_INTERIEUR" + tf) + Localisation.GetColon();
            textBlockPostePivot.Text = Localisation.GetStringFromResources("POSTE_PIVOT" + tf) + Localisation.GetColon();
            textBlockPrix.Text = Localisation.GetStringFromResources("SCOUT_COUT") + Localisation.GetColon();
            textBlockRecrutableSeulement.Text = Localisation.GetStringFromResources("SCOUT_EXCLURE_FORTS" + tf) + Localisation.GetColon();
            textblockScout.Text = Localisation.GetStringFromResources("TITRE_SCOUT") + Localisation.GetColon();
            textblockTitreParametrage.Text = Localisation.GetStringFromResources("SCOUT_ENVOI");
            textBlockExclureFaible.Text = Localisation.GetStringFromResources("SCOUT_EXCLURE_FAIBLE" + tf) + Localisation.GetColon();
            textBlockInclureAgentsLibres.Text = Localisation.GetStringFromResources("SCOUTING_FA" + tf) + Localisation.GetColon();
            textBlockStatut.Text = Localisation.GetStringFromResources("SCOUTING_STATUS" + tf) + Localisation.GetColon();
            // Rewrites status options 1 and 2 in place, so comboBoxStatut must already hold the
            // three options added by Remplir.
            comboBoxStatut.options[1].text = Localisation.GetStringFromResources("PLAYER_STATUS_PRO" + femme);
            comboBoxStatut.options[2].text = Localisation.GetStringFromResources("PLAYER_STATUS_JUNIOR" + femme);

        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("comboBoxSexe_SelectionChanged"));
        }
    }

    #region Interface

    /// <summary>
    /// Always allows this page to be removed from the center grid.
    /// </summary>
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    #endregion
}
