/*
 * Runs the contract-offer form that a user's club sends to a player under NBA-style rules. Init
 * first checks whether the current recruitment period lets the club renew its own player or
 * approach another club's player. If it does, Remplir fills the labels, combos and default values,
 * pre-filling them from a pending or current contract. Picking a contract type rebuilds the list
 * of allowed exceptions. Picking an exception loads salary, raise and duration bounds, which
 * RechercherLeContratDepuisLesAttributs then uses to validate and clamp the form into a
 * ContratJoueurNBA. Edit handlers rebuild that contract so satisfaction_joueur can preview the
 * player's reaction, except while _initEnCours is set, and the validate button sends the contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LibCONSTANTES.Competitions.Clubs;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsNBA;
using LibMETIER.Contrats.ExceptionNBA;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Competitions.Regles;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Devises;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;

public class SendContractNBAController : MonoBehaviour
{
    public GameObject grid_contract;
    public GameObject stackpanel_erreurs;
    public SatisfactionContractOfferController satisfaction_joueur;
    public ExtendedTextController textblock_explication_NBA;
    public ExtendedTextController textblock_explication_type_contrat_NBA;
    public ExtendedTextController label1;
    public ExtendedTextController label_fin;
    public ExtendedTextController label_statut;
    public ExtendedTextController label_resp;
    public ExtendedTextController label_temps;
    public ExtendedTextController label_augmentation;
    public ExtendedTextController label_nom_exception;
    public ExtendedTextController label_nom_type_contrat;
    public ExtendedTextController textblock_ms_actuelle;
    public ExtendedTextController textblock_ms_actuelle_valeur;
    public ExtendedTextController label_salaire;
    public ExtendedTextController textblock_luxury;
    public ExtendedTextController textblock_ms_restante;
    public ExtendedTextController textblock_erreur;
    public ExtendedButton image_valider;
    public TextboxController textBox_fin_jour;
    public TextboxController textBox_fin_mois;
    public TextboxController textBox_fin_annee;
    public TextboxController textBox_salaire;
    public TextboxController textBox_augmentation;
    public ExtendedButton bulle_aide_luxury_tax;
    public ExtendedButton bulle_aide_salary_cap;
    public ComboBox comboBox_statut;
    public ComboBox comboBox_resp;
    public ComboBox comboBox_promesse;
    public ComboBox comboBox_type_contrat;
    public ComboBox comboBox_exception;

    /// <summary>
    /// Row backgrounds that RafraichirLesBacksDesLignes restripes, counting only the rows that are
    /// currently active.
    /// </summary>
    public RectangleBackController[] _listeBacks;

    /// <summary>
    /// Allowed exceptions paired with their localized names, sorted by name. A combo index
    /// therefore maps straight to an entry here, because comboBox_exception is built from this same
    /// list in the same order.
    /// </summary>
    private List<Tuple<ExceptionNBA, string>> _exceptions;
    /// <summary>
    /// Allowed contract type codes paired with their localized names, sorted by name so that
    /// comboBox_type_contrat indices line up with this list.
    /// </summary>
    private List<Tuple<byte, string>> _typesContrats;

    /// <summary>
    /// Contract loaded into the form by RemplirContrat, either a pending offer or the current
    /// contract. When set, it decides which type and exception are preselected. It stays null for a
    /// fresh offer.
    /// </summary>
    private ContratJoueurNBA cj;
    private Joueur _joueur;
    private EquipeClub _equipe;

    private int Idj;
    /// <summary>
    /// Yearly salary bounds in storage currency, taken from the selected exception. They are
    /// compared against monthly amounts times 12, and a value of 0 means no bound on that side.
    /// </summary>
    private int _minSalaire;
    private int _maxSalaire = 100000000;
    /// <summary>
    /// Maximum yearly raise in percent. The typed raise is clamped to this value.
    /// </summary>
    private double _augmentationMax = 10;
    /// <summary>
    /// Bounds on the difference between the end year and the start year of the contract, not on
    /// exact elapsed time.
    /// </summary>
    private int _dureeMin;
    private int _dureeMax = 5;
    /// <summary>
    /// Yearly team payroll used for cap projections. It excludes the player's current salary when
    /// he already belongs to the user's club.
    /// </summary>
    private int _sommeSalairesEquipe;
    /// <summary>
    /// True only while Init runs. Handlers check it so that values set programmatically do not
    /// trigger satisfaction refreshes on a half-built form.
    /// </summary>
    private bool _initEnCours;
    /// <summary>
    /// Suffix from the player's sex, appended to resource keys so that gendered strings can be
    /// looked up.
    /// </summary>
    private string femme = string.Empty;
    /// <summary>
    /// Outputs of Init: whether the form may be used and, if not, the localized reason.
    /// </summary>
    public string txtError = string.Empty;
    public bool canWeSendAContract;
    public SendContractNBAController()
    {
    }

    /// <summary>
    /// Entry point. It must run before any handler, because it loads _joueur and _equipe and resets
    /// the error state.
    /// </summary>
    public void Init(int id_joueur)
    {
        _initEnCours = true;
        Idj = id_joueur;
        _joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);

        textblock_explication_NBA.Text = string.Empty;
        textblock_explication_type_contrat_NBA.Text = string.Empty;
        femme = Design_SVC.RechercherStringSexe(_joueur.EtatCivil.Sexe);
        txtError = string.Empty;
        canWeSendAContract = true;

        // With no club in the game state, the messaging view is shown and the period check is
        // skipped. canWeSendAContract stays true in that case, so the form is still filled.
        if (Partie_Memoire.Equipe_id == 0)
        {
            GameController.This.DisplayMessaging();
        }
        else
        {
            _equipe = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

            // Period restrictions apply only when the club is in a championship that has a
            // recruitment period covering today's date. With no current period, nothing is
            // blocked.
            if (_equipe.ChampionnatId > 0)
            {
                Competition compet = Competitions_SVC.RechercherCompetitionParId(_equipe.ChampionnatId);
                PeriodeRecrutement periode_en_cours = compet.Regles.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle);
                if (periode_en_cours != null)
                {
                    // The player's own club is checked against the renewal rule, and any other
                    // club against the signing rule. Each error message has its #d1 placeholder
                    // replaced by the date the action becomes allowed, formatted as a short date
                    // in the current culture.
                    if (_joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id && !PeriodesRecrutement_SVC.EstCeQueJePeuxRenouvelerCeJoueur(_joueur, periode_en_cours))
                    {
                        txtError = Localisation.GetStringFromResources("CONTRACT_LIMIT_CONTRACTS_RENEW" + femme).Replace("#d1", PeriodesRecrutement_SVC.RechercherQuandLesRenouvellementsSerontAutorises(compet).ToString("d", Localisation.CurrentCulture));
                        canWeSendAContract = false;
                    }
                    else if (_joueur.EtatCivil.IdEquipe != Partie_Memoire.Equipe_id && !PeriodesRecrutement_SVC.EstCeQueJePeuxEnvoyerUnContratACeJoueur(_joueur, periode_en_cours, _equipe))
                    {
                        txtError = Localisation.GetStringFromResources("CONTRACT_LIMIT_CONTRACTS_SEND" + femme).Replace("#d1", PeriodesRecrutement_SVC.RechercherQuandLesSignaturesSerontAutorisees(compet, _equipe).ToString("d", Localisation.CurrentCulture));
                        canWeSendAContract = false;
                    }
                }
            }
        }

        // The contract grid is shown and filled only when no period rule blocked the offer.
        // Otherwise the caller is expected to display txtError.
        if (canWeSendAContract)
        {
            grid_contract.gameObject.SetActive(true);

            this.Remplir();
        }

        _initEnCours = false;
    }


    private void Start()
    {

    }

    private void Update()
    {

    }

    /// <summary>
    /// Fills the form in a fixed order. The payroll total must be set before
    /// ChargerDepassementSalaryCap uses it, and RemplirContrat must set cj before
    /// RemplirTypesContrats, which reads cj to choose the preselected type. Any exception is logged
    /// and the rest of the fill is skipped.
    /// </summary>
    private void Remplir()
    {
        try
        {
            label1.Text = string.Empty;

            image_valider.SetText(Localisation.GetStringFromResources("VALIDER"));
            
            label_fin.Text = Localisation.GetStringFromResources("LABEL_FIN") + Localisation.GetColon();
            label_statut.Text = Localisation.GetStringFromResources("LABEL_STATUT") + Localisation.GetColon();
            label_resp.Text = Localisation.GetStringFromResources("LABEL_RESP") + Localisation.GetColon();
            label_temps.Text = Localisation.GetStringFromResources("LABEL_TEMPS") + Localisation.GetColon();
            label_augmentation.Text = Localisation.GetStringFromResources("LABEL_AUGMENTATION") + Localisation.GetColon();
            label_nom_exception.Text = Localisation.GetStringFromResources("CONTRAT_EXCEPTION_NOM") + Localisation.GetColon();
            label_nom_type_contrat.Text = Localisation.GetStringFromResources("CONTRAT_TYPE") + Localisation.GetColon();

            textBox_fin_jour.SetText("1");
            textBox_fin_mois.SetText("7"); // le 01/07 
            // The default end date is 1 July of the year after the current game year.
            textBox_fin_annee.SetText((Partie_Memoire.DateActuelle.Year+1).ToString());

            // Valeurs du comboBox segments
            var combo_statut_items = new string[7] { Localisation.GetStringFromResources("COMBO_STAR"), Localisation.GetStringFromResources("COMBO_TITULAIRE"), Localisation.GetStringFromResources("COMBO_TITU"), Localisation.GetStringFromResources("COMBO_6" + femme), Localisation.GetStringFromResources("COMBO_REMP" + femme), Localisation.GetStringFromResources("COMBO_ROT"), Localisation.GetStringFromResources("COMBO_ESP" + femme) };
            // The default statut selection is index 4. RemplirContrat may override it later.
            var optionStatut = new List<ComboBox.OptionData>();
            comboBox_statut.ClearItems();
            for (var i = 0; i < combo_statut_items.Length; i++)
                optionStatut.Add(new ComboBox.OptionData(combo_statut_items[i]) { isSelected = i == 4 });
            comboBox_statut.AddItems(optionStatut);

            // Valeurs du comboBox segments
            var combo_resp_items = new string[6] { Localisation.GetStringFromResources("COMBO_LOF"), Localisation.GetStringFromResources("COMBO_LS"), Localisation.GetStringFromResources("COMBO_DEF"), Localisation.GetStringFromResources("COMBO_ORG"), Localisation.GetStringFromResources("COMBO_HOM"), Localisation.GetStringFromResources("COMBO_PAR") };
            // The default responsibility selection is index 5. Stored contracts hold this index
            // plus one.
            var optionResp = new List<ComboBox.OptionData>();
            comboBox_resp.ClearItems();
            for (var i = 0; i < combo_resp_items.Length; i++)
                optionResp.Add(new ComboBox.OptionData(combo_resp_items[i]) { isSelected = i == 5 });
            comboBox_resp.AddItems(optionResp);

            // Valeurs du comboBox segments
            var combo_promesse_items = new string[8] { Localisation.GetStringFromResources("PROMESSE_AUCUNE"), Localisation.GetStringFromResources("PROMESSE_10"), Localisation.GetStringFromResources("PROMESSE_15"), Localisation.GetStringFromResources("PROMESSE_20"), Localisation.GetStringFromResources("PROMESSE_25"), Localisation.GetStringFromResources("PROMESSE_30"), Localisation.GetStringFromResources("PROMESSE_35"), Localisation.GetStringFromResources("PROMESSE_40") };
            // The default promise is index 0. The list order gives each index its promise level.
            var optionPromesse = new List<ComboBox.OptionData>();
            comboBox_promesse.ClearItems();
            for (var i = 0; i < combo_promesse_items.Length; i++)
                optionPromesse.Add(new ComboBox.OptionData(combo_promesse_items[i]) { isSelected = i == 0 });
            comboBox_promesse.AddItems(optionPromesse);

            // For a retired player, the code navigates to the tactics view instead.
            if (_joueur.EtatCivil.Retraite==1)
            {
                //Retraite
                GameController.This.afficher_tactiques();
            }

            textblock_ms_actuelle.Text = Localisation.GetStringFromResources("REUNION_PREVISION_MS") + Localisation.GetColon();
            
            // Team salaries from the budget service are multiplied by 12 to give a yearly figure.
            // The displayed value is set before the player's own salary is removed, so it still
            // includes him.
            _sommeSalairesEquipe = Budgets_SVC.RechercherSalaireParEquipe(Partie_Memoire.Equipe_id, false) * 12;
            textblock_ms_actuelle_valeur.Text = Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(_sommeSalairesEquipe, 0)) + " " + Devises_SVC.GetAbreviationDevise();

            if (_joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id)
            {
                // Il faut retirer le salaire du joueur en cours
                _sommeSalairesEquipe -= Contrats_SVC.RechercherSalaireEnCoursJoueur(_joueur.EtatCivil.IdJoueur);
            }

            ChargerDepassementSalaryCap();

            label_salaire.Text = Localisation.GetStringFromResources("LABEL_SALAIRE") + Localisation.GetColon();
            textBox_salaire.SetText("2000");
            // The default monthly offer is 3000 storage units converted to the current currency
            // and rounded to a whole number. It replaces the value set on the line before.
            textBox_salaire.SetText(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(3000.0, 0)).ToString());

            ContratJoueur contrat_a_reprendre = Contrats_SVC.rechercherContratsPendingsJoueurEquipe(Idj, Partie_Memoire.Equipe_id);
            // Pre-filling prefers a pending offer from this club. Failing that, a player already
            // in the club gets his current contract as the basis.
            if (contrat_a_reprendre != null || _joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id)
            {
                if (contrat_a_reprendre != null)
                {
                    RemplirContrat((ContratJoueurNBA)contrat_a_reprendre);
                }
                else
                {
                    ContratJoueurNBA contrat = (ContratJoueurNBA)Contrats_SVC.RechercherContratJoueurEnCours(Idj);
                    // Incrementing the end year on the contract object returned for the current
                    // contract makes the form propose a one-year extension. For example, an end in
                    // 2025 is shown as 2026.
                    contrat.Fin_annee++;
                    RemplirContrat(contrat);
                }
            }

            RemplirTypesContrats();

            // Valeurs pour le scouts
            RemplirScoutsObservation();


        }
        catch (Exception exception)
        {
            Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Sets alternating colours on visible rows only, so hidden rows do not break the pattern. For
    /// active, inactive, active rows, the first gets the alternate colour, the inactive one is left
    /// untouched, and the third gets the normal colour.
    /// </summary>
    private void RafraichirLesBacksDesLignes()
    {
        try
        {
            int nb = 0;
            for (int i = 0; i < _listeBacks.Length; i++)
            {
                if (_listeBacks[i].isActiveAndEnabled)
                {
                    if ((nb % 2) == 0)
                    {
                        _listeBacks[i].IsAlternateColor = true;
                    }
                    else
                    {
                        _listeBacks[i].IsAlternateColor = false;
                    }
                    nb++;
                }
            }
        }
        catch (Exception exception)
        {
            Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Projects the cap situation as if the typed salary were signed. The monthly amount in the
    /// text box is converted to storage currency, rounded, and multiplied by 12, then added to
    /// _sommeSalairesEquipe. For example, typing 3000 at a 1:1 rate adds 36000 to the payroll
    /// before the cap and luxury-tax services are queried.
    /// </summary>
    private void ChargerDepassementSalaryCap()
    {
        try
        {
            int nb = 0;
            // Text that cannot be parsed leaves nb at 0, so the projection then shows the payroll
            // alone.
            if (textBox_salaire.Text.Length > 0)
                int.TryParse(textBox_salaire.Text, out nb);

            nb = Convert.ToInt32(Math.Round(Devises_SVC.ConvertirDevisePourLaBDD(nb), 0)) * 12;
            // The service returns how far the payroll sits over the cap. A value of zero or less
            // means room is left, and that room is displayed as the negated amount.
            int ms_rest = ContratNBA_SVC.DeCombienOnDepasseLeSalaryCap(_sommeSalairesEquipe + nb);

            if (ms_rest <= 0)
            {
                textblock_ms_restante.Text = Localisation.GetStringFromResources("NBA_CONTRATS_SALARY_CAP_RESTANT") + Localisation.GetColon();
                textblock_ms_restante.Text += Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(-ms_rest, 0)) + " " + Devises_SVC.GetAbreviationDevise();
            }
            else
            {
                String restant_st = Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(ms_rest, 0)) + " " + Devises_SVC.GetAbreviationDevise();
                textblock_ms_restante.Text = Localisation.GetStringFromResources("NBA_CONTRATS_DEPASSEMENT_SALARY_CAP").Replace("#nb", restant_st);
            }

            int ms_luxury = ContratNBA_SVC.LuxuryTaxeAPayer(_sommeSalairesEquipe + nb);


            textblock_luxury.Text = Localisation.GetStringFromResources("NBA_CONTRATS_PRIX_FUTUR_LUXURY_TAX") + Localisation.GetColon();
            textblock_luxury.Text += Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(ms_luxury, 0)) + " " + Devises_SVC.GetAbreviationDevise();

            // The help tooltips show the fixed league thresholds, converted to the current
            // currency, in place of the #nb placeholder.
            bulle_aide_luxury_tax.Tooltip = Localisation.GetStringFromResources("FINANCE_EXPLICATIONS_LUXURY_TAX")
                .Replace("#nb", Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(NBA_CONSTANTES.LUXURY_TAX, 0)) + " " + Devises_SVC.GetAbreviationDevise());

            bulle_aide_salary_cap.Tooltip = Localisation.GetStringFromResources("FINANCE_EXPLICATIONS_SALARY_CAP")
                .Replace("#nb", Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(NBA_CONSTANTES.SALARY_CAP, 0)) + " " + Devises_SVC.GetAbreviationDevise());

        }
        catch (Exception exception)
        {
            Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

    }

    private void RemplirScoutsObservation()
    {
    }

    /// <summary>
    /// Copies a stored contract into the form and remembers it in cj. Salary, month, year and raise
    /// are written only when positive, so zero values keep the defaults from Remplir. The end day
    /// is always reset to 1.
    /// </summary>
    private void RemplirContrat(ContratJoueurNBA contrat)
    {
        try
        {
            cj = contrat;
            int leSalaire = contrat.Salaire;

            if (leSalaire > 0)
            {
                // Stored salaries are monthly amounts in storage currency. They are converted to
                // the current currency for display.
                textBox_salaire.SetText(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(leSalaire, 0)).ToString());
            }

            int leJour = 1;
            if (leJour > 0)
            {
                textBox_fin_jour.SetText(leJour.ToString());
            }

            int leMois = contrat.Fin_mois;
            if (leMois > 0)
            {
                textBox_fin_mois.SetText(leMois.ToString());
            }

            int leAnnee = contrat.Fin_annee;
            if (leAnnee > 0)
            {
                textBox_fin_annee.SetText(leAnnee.ToString());
            }

            comboBox_statut.SelectedIndex = contrat.Statut;
            // Responsibility is stored one-based, while combo indices are zero-based.
            // RechercherLeContratDepuisLesAttributs adds the 1 back.
            comboBox_resp.SelectedIndex = contrat.Responsabilite - 1;
            comboBox_promesse.SelectedIndex = contrat.Promesse;

            float leRaise = contrat.Augmentation_annuelle;
            if (leRaise > 0)
            {
                textBox_augmentation.SetText(leRaise.ToString());
            }
        }
        catch (Exception exception)
        {
            Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Builds the contract-type combo from the types the rules service allows for this player. It
    /// passes the player's current club, the user's club, up to 50 past contracts and the current
    /// contract.
    /// </summary>
    private void RemplirTypesContrats()
    {
        try
        {
            // Types de contrat
            var types = ContratNBA_SVC.RechercheTypeContratPossibleParJoueur(Idj, _joueur.EtatCivil.IdEquipe, Partie_Memoire.Equipe_id, true, Contrats_SVC.RechercherToutesLesAnciensContratsJoueur(_joueur.EtatCivil.IdJoueur, 50), Contrats_SVC.RechercherContratJoueurEnCours(_joueur.EtatCivil.IdJoueur));
            _typesContrats = new List<Tuple<byte, string>>();
            for (var i = 0; i < types.Count; i++)
                _typesContrats.Add(new Tuple<byte, string>(types[i], Contrats_SVC.RechercherLeNomDuTypeDeContrat(types[i])));
            // Sorting by localized name keeps _typesContrats in the same order as the combo items
            // built below.
            _typesContrats = _typesContrats.OrderBy(u => u.Item2).ToList();

            comboBox_type_contrat.ClearItems();
            var option_types = new List<ComboBox.OptionData>();
            for (var i = 0; i < _typesContrats.Count; i++)
                option_types.Add(new ComboBox.OptionData(_typesContrats[i].Item2) { isSelected = cj != null && cj.TypeContrat == _typesContrats[i].Item1 });
            if (cj == null)
                option_types[0].isSelected = true;
            comboBox_type_contrat.AddItems(option_types);

            RafraichirLesBacksDesLignes();

        }
        catch (Exception exception)
        {
            Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Click handler for the validate button. It needs both a type and an exception selected, then
    /// rebuilds the contract from the form. The contract is sent and the transfer page opened only
    /// when there are no errors and a contract was produced. Any other case shows the generic
    /// contract-error popup.
    /// </summary>
    public void image_valider_MouseDown()
    {
        try
        {
            if (comboBox_type_contrat.SelectedIndex > -1 && comboBox_exception.SelectedIndex > -1)
            {
                int erreurs = 0;
                ContratJoueurNBA leContrat = RechercherLeContratDepuisLesAttributs(ref erreurs);

                if (erreurs == 0 && leContrat != null)
                {
                    // A negotiation type of 2 is switched to 1, the value the inline note
                    // describes as a negotiation opened by the user, before the contract is sent.
                    if (leContrat.TypeNegociation == 2)
                        leContrat.TypeNegociation = 1; // nego amorcée côté user

                    Contrats_SVC.EnvoyerUnContratAuJoueur(leContrat, 0);

                    GameController.This.afficher_page_transfert(transform as RectTransform, this, (byte)0);
                }
                else
                {
                    GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("ERREUR_CONTRAT"), Localisation.GetStringFromResources("POPUP_ERREUR"));
                }
            }
            else
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("ERREUR_CONTRAT"), Localisation.GetStringFromResources("POPUP_ERREUR"));
            }
        }
        catch (Exception exception)
        {
            Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Reads every field, validates it and builds the contract. It returns null when validation
    /// fails or an exception is thrown. It also updates the error panel and the validate button
    /// state, so it is called after each edit to keep the UI and the satisfaction preview in sync.
    /// erreurs is incremented once for each failed check.
    /// </summary>
    private ContratJoueurNBA RechercherLeContratDepuisLesAttributs(ref int erreurs)
    {
        ContratJoueurNBA leContrat = null;
        try
        {
            if (textblock_erreur.Text.Length > 0)
                textblock_erreur.Text = string.Empty;
            
            // Empty date boxes fall back to 1 July of next year, the same default Remplir writes.
            int leJour = 1;
            if (textBox_fin_jour.Text.Length > 0)
            {
                leJour = Convert.ToInt32(textBox_fin_jour.Text);
            }

            int leMois = 7;
            if (textBox_fin_mois.Text.Length > 0)
            {
                leMois = Convert.ToInt32(textBox_fin_mois.Text);
            }

            if (leMois < 1 || leMois > 12)
            {
                erreurs++;
            }
            
            int laAnnee = (Partie_Memoire.DateActuelle.Year+1);
            if (textBox_fin_annee.Text.Length > 0)
            {
                laAnnee = Convert.ToInt32(textBox_fin_annee.Text);
            }

            // Only years before the current year count as an error here. Duration limits are
            // checked further down.
            if (laAnnee < Partie_Memoire.DateActuelle.Year)
            {
                erreurs++;
            }

            // The contract starts today, or, when the player has a running contract, on the date
            // that contract ends. The local cj here holds that current contract and hides the cj
            // field.
            DateTime laDateDebutContrat = Partie_Memoire.DateActuelle;
            ContratJoueur cj = Contrats_SVC.RechercherContratJoueurEnCours(Idj);
            if (cj!=null)
            {
                laDateDebutContrat = cj.DateFinContrat;
            }
            // Constructing the date throws for impossible values such as month 13 or 31 February.
            // That exception skips everything below, is logged, and leaves leContrat null.
            DateTime laDateFinContrat = new System.DateTime(laAnnee, leMois, leJour);
            
            // The end must fall after any running contract's end and not before the start, and the
            // year difference must lie within the exception's duration bounds. For example, a
            // start of 1 July 2025 and an end of 1 July 2028 give 3, which passes the default
            // range of 0 to 5. The difference is counted in calendar years, so December 2025 to
            // January 2026 counts as 1.
            if ((cj == null || cj.DateFinContrat.CompareTo(laDateFinContrat) < 0)
                && (laDateFinContrat >= laDateDebutContrat)
                && (laDateFinContrat.Year - laDateDebutContrat.Year >= _dureeMin && laDateFinContrat.Year - laDateDebutContrat.Year <= _dureeMax))
            {
            }
            else
            {
                erreurs++;

                // The duration message is appended after a line break when other error text is
                // already present.
                if (textblock_erreur.Text.Length > 0)
                {
                    textblock_erreur.GetXamlHyperlink(textblock_erreur.TextWithTags + "<BR>" + Localisation.GetStringFromResources("NBA_CONTRATS_ERREUR_DUREE"));
                }
                else
                {
                    textblock_erreur.GetXamlHyperlink(Localisation.GetStringFromResources("NBA_CONTRATS_ERREUR_DUREE"));
                }
            }

            // Vérification exception et admission
            byte leTypeException = _exceptions[0].Item1.TypeException;
            if (comboBox_exception.SelectedIndex > -1)
                leTypeException = _exceptions[comboBox_exception.SelectedIndex].Item1.TypeException;
            
            byte leTypeContrat = _typesContrats[0].Item1;
            if (comboBox_type_contrat.SelectedIndex > -1)
                leTypeContrat = _typesContrats[comboBox_type_contrat.SelectedIndex].Item1;

            int leSalaire = 0;
            if (textBox_salaire.Text.Length > 0)
            {
                // On supprime les virgules et on convertit pour la BDD en euro
                textBox_salaire.SetText(textBox_salaire.Text.Replace(",", "."));
                try
                {
                    leSalaire = Convert.ToInt32(Math.Round(Devises_SVC.ConvertirDevisePourLaBDD(double.Parse(textBox_salaire.Text, System.Globalization.CultureInfo.InvariantCulture)), 0));
                }
                catch (Exception)
                {
                    leSalaire = 0;
                }
                
            }

            // The salary is clamped to the monthly equivalent of the yearly bounds rather than
            // counted as an error. For example, the default _maxSalaire of 100000000 caps the
            // monthly amount at 8333333. The minimum is applied only when the maximum did not
            // already trigger.
            if (leSalaire > (_maxSalaire / 12.0) && _maxSalaire > 0)
            {
                leSalaire = Convert.ToInt32(Math.Round(_maxSalaire / 12.0, 0));
            }
            else if (leSalaire < (_minSalaire / 12.0) && _minSalaire>0)
            {
                leSalaire = Convert.ToInt32(Math.Round(_minSalaire / 12.0, 0));
            }

            int leStatut = comboBox_statut.SelectedIndex;
            int laResp = comboBox_resp.SelectedIndex + 1;
            int laPromesse = comboBox_promesse.SelectedIndex;
            
            // A statut or promise left unselected, with index -1, counts as an error.
            if (leStatut < 0 || laResp < 0 || laPromesse < 0 || leStatut == 255 || laResp == 255 || laPromesse == 255)
            {
                erreurs++;
            }

            // A raise above the exception's maximum is clamped to it rather than rejected.
            double leraise = getAugmentationChoisie();
            if (leraise > _augmentationMax)
            {
                leraise = _augmentationMax;
            }

            if (erreurs == 0)
            {
                // The first offer to this player from the club creates a new contract instance.
                // Otherwise the pending offer is reused, and its terms and emission date are
                // overwritten with today's values, so the club never holds two pending offers to
                // the same player.
                if (!Contrats_SVC.isContractSentBetweenPlayerTeam(Idj, Partie_Memoire.Equipe_id))
                {
                    leContrat = ContratJoueurNBA.RetournerUneInstanceDeContrat(Idj, Partie_Memoire.Equipe_id, 0, laDateDebutContrat, laDateFinContrat
                        , Partie_Memoire.DateActuelle, leSalaire, (byte)leStatut, (byte)laResp, (byte)laPromesse, (byte)2, leraise, leTypeContrat, leTypeException, 0, 0);
                }
                else
                {
                    leContrat = (ContratJoueurNBA)Contrats_SVC.rechercherContratsPendingsJoueurEquipe(Idj, Partie_Memoire.Equipe_id);
                    leContrat.Salaire = leSalaire;
                    leContrat.Emission_jour = (byte)Partie_Memoire.DateActuelle.Day;
                    leContrat.Emission_mois = (byte)Partie_Memoire.DateActuelle.Month;
                    leContrat.Emission_annee = (short)Partie_Memoire.DateActuelle.Year;
                    leContrat.Statut = (byte)leStatut;
                    leContrat.Responsabilite = (byte)laResp;
                    leContrat.Promesse = (byte)laPromesse;
                    leContrat.Augmentation_annuelle = (float)leraise;
                    leContrat.TypeException = leTypeException;
                    leContrat.TypeContrat = leTypeContrat;
                    leContrat.DateDebutContrat = laDateDebutContrat;
                    leContrat.DateFinContrat = laDateFinContrat;
                    leContrat.Accepte = 2;
                }
            }

            if (_equipe.ChampionnatId > 0 && leContrat != null)
            {
                Competition compet = Competitions_SVC.RechercherCompetitionParId(_equipe.ChampionnatId);
                PeriodeRecrutement periode_en_cours = compet.Regles.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle);
                // When the signing window of the current recruitment period has not opened yet,
                // the start date is moved to the window's opening. This happens after the duration
                // check above.
                if (periode_en_cours != null && periode_en_cours.DateDebutSignature > Partie_Memoire.DateActuelle)
                {
                    leContrat.DateDebutContrat = periode_en_cours.DateDebutSignature;
                }
            }


            if (textblock_erreur.Text.Length == 0)
            {
                stackpanel_erreurs.gameObject.SetActive(false);
            }
            else
            {
                stackpanel_erreurs.gameObject.SetActive(true);
            }

            // The validate button is enabled only when this pass found no errors.
            if (erreurs > 0)
            {
                image_valider.IsEnabled = false;
            }
            else
            {
                image_valider.IsEnabled = true;
            }

        }
        catch (Exception exception)
        {
            Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        return leContrat;
    }

    /// <summary>
    /// Recomputes the yearly equivalent label and the cap projection from the typed monthly salary.
    /// Text that throws during conversion resets the box to 100 storage units in the current
    /// currency. Outside initialization, it also refreshes the satisfaction preview.
    /// </summary>
    private void textBox_salaire_TextChanged(object sender, EventArgs e)
    {
        try
        {
            if (label_salaire != null && label1 != null)
            {
                int salaireEnBDD = 0;
                
                int nbSansConversion = 0;
                try
                {
                    if (textBox_salaire.Text.Length >= 1 && int.TryParse(textBox_salaire.Text, out nbSansConversion))
                    {
                        salaireEnBDD = Convert.ToInt32(Math.Round(Devises_SVC.ConvertirDevisePourLaBDD(Convert.ToInt32(textBox_salaire.Text)), 0));
                    }
                }
                catch (Exception)
                {
                    textBox_salaire.SetText(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(100, 0)).ToString());
                }

                if (salaireEnBDD >= 0)
                {
                    // The monthly amount in storage currency is multiplied by 12 and shown in the
                    // current currency. For example, 3000 a month at a 1:1 rate shows 36000 per
                    // year.
                    int salaireBDDx12 = salaireEnBDD * 12;

                    label1.Text = "= " + Utils.Pointf(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(salaireBDDx12, 0))) + " " + Devises_SVC.GetAbreviationDevise() + Localisation.GetStringFromResources("STAFF_PAR_AN");
                }
                
                label_salaire.Text = Localisation.GetStringFromResources("LABEL_SALAIRE") + Localisation.GetColon();
                
                // Reclalcul de la salaire cap
                ChargerDepassementSalaryCap();
            }
        }
        catch (Exception exception)
        {
            Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

        if (!_initEnCours)
        {
            int erreurs = 0;
            satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreurs));
        }
    }

    /// <summary>
    /// Guards the end-day box. Non-numeric text becomes "1". The 0 to 31 range check runs only once
    /// two or more characters are typed, so a partial entry like "3" is not reset.
    /// </summary>
    public void textBox2_TextChanged(string newValue)
    {
        try
        {
            int nb = 0;

            if (!int.TryParse(textBox_fin_jour.Text, out nb))
                textBox_fin_jour.SetText("1");

            if (textBox_fin_jour.Text.Length > 1)
            {
                if (nb < 0 || nb > 31)
                {
                    textBox_fin_jour.SetText("1");
                }
            }
        }
        catch
        {
            textBox_fin_jour.SetText("1");
        }

        if (!_initEnCours)
        {
            int erreurs = 0;
            satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreurs));
        }
    }

    /// <summary>
    /// Guards the end-month box in the same way. Non-numeric text becomes "7", and a two-character
    /// value outside 0 to 12 becomes "1".
    /// </summary>
    public void textBox_fin_mois_TextChanged(string newValue)
    {
        try
        {
            int nb = 0;

            if (!int.TryParse(textBox_fin_mois.Text, out nb))
                textBox_fin_mois.SetText("7");

            if (textBox_fin_mois.Text.Length > 1)
            {
                if (nb < 0 || nb > 12)
                {
                    textBox_fin_mois.SetText("1");
                }
            }
        }
        catch
        {
            textBox_fin_mois.SetText("1");
        }

        if (!_initEnCours)
        {
            int erreurs = 0;
            satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreurs));
        }
    }

    /// <summary>
    /// Guards the end-year box. Non-numeric text becomes next year. The check against the current
    /// year waits for at least four characters, so partial years such as "20" are kept while
    /// typing.
    /// </summary>
    public void textBox_fin_annee_TextChanged(string newValue)
    {
        try
        {
            int nb = 0;

            if (!int.TryParse(textBox_fin_annee.Text, out nb))
                textBox_fin_annee.SetText((Partie_Memoire.DateActuelle.Year + 1).ToString());

            if (textBox_fin_annee.Text.Length > 3)
            {
                if (nb < 0 || nb < Partie_Memoire.DateActuelle.Year)
                {
                    textBox_fin_annee.SetText((Partie_Memoire.DateActuelle.Year+1).ToString());
                }
            }
        }
        catch
        {
            textBox_fin_annee.SetText((Partie_Memoire.DateActuelle.Year + 1).ToString());
        }

        if (!_initEnCours)
        {
            int erreurs = 0;
            satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreurs));
        }
    }

    /// <summary>
    /// Applies the chosen exception. It loads its salary, raise and duration bounds into the fields
    /// used for validation, and builds an explanation from the description, the advice and the
    /// bounds. It then pulls the salary and raise boxes back inside the new bounds. The
    /// satisfaction preview is refreshed here even during initialization.
    /// </summary>
    public void comboBox_exception_SelectionChanged(ComboBox comboBox, ComboBox.OptionData newItem)
    {
        try
        {
            if (textblock_explication_NBA != null && comboBox_exception.SelectedIndex > -1)
            {
                string texte = string.Empty;

                ExceptionNBA ex = _exceptions[comboBox_exception.SelectedIndex].Item1;
                _minSalaire = ex.Salaire_min;
                _maxSalaire = ex.Salaire_max;
                _augmentationMax = ex.Augmentation_max;
                _dureeMin = ex.Duree_min;
                _dureeMax = ex.Duree_max;

                if (ex.Description != null)
                {
                    // Annotation
                    texte = ex.Description;
                    texte += "<BR>";
                    texte += "<BR>";
                }

                if (ex.Conseil != null)
                {
                    texte += ex.Conseil;
                    texte += "<BR>";
                    texte += "<BR>";
                }
                
                // When there is neither a description nor advice, two line breaks are still added
                // before the salary bounds. This keeps the same spacing as when explanatory text
                // precedes them.
                if (ex.Conseil == null && ex.Description == null && ex.Salaire_min>0)
                {
                    texte += "<BR>";
                    texte += "<BR>";
                }

                if (ex.Salaire_min > 0)
                {
                    texte += Localisation.GetStringFromResources("NBA_EXCEPTION_SALAIRE_MIN") + Localisation.GetColon();
                    // Bounds are stored as yearly amounts and shown both per month (divided by 12)
                    // and per year. For example, a minimum of 1200000 shows 100000 per month and
                    // 1200000 per year at a 1:1 rate.
                    texte += Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(ex.Salaire_min / 12.0, 0)) + " " + Devises_SVC.GetAbreviationDevise();
                    texte += " (" + Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(ex.Salaire_min, 0)) + " " + Devises_SVC.GetAbreviationDevise();
                    texte += Localisation.GetStringFromResources("STAFF_PAR_AN") + ")";
                }

                if (ex.Salaire_max>0)
                {
                    texte += "<BR>";
                    texte += "<BR>";
                    texte += Localisation.GetStringFromResources("NBA_EXCEPTION_SALAIRE_MAX") + Localisation.GetColon();
                    texte += Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(ex.Salaire_max / 12.0, 0)) + " " + Devises_SVC.GetAbreviationDevise();
                    texte += " (" + Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(ex.Salaire_max, 0)) + " " + Devises_SVC.GetAbreviationDevise();
                    texte += Localisation.GetStringFromResources("STAFF_PAR_AN") + ")";
                }

                if (ex.Augmentation_max > 0)
                {
                    texte += "<BR>";
                    texte += "<BR>";
                    texte += Localisation.GetStringFromResources("NBA_EXCEPTION_AUGMENTATION_MAX") + Localisation.GetColon();
                    texte += ex.Augmentation_max+ " %";
                }

                if (ex.Duree_min != 0)
                {
                    texte += "<BR>";
                    texte += "<BR>";
                    texte += Localisation.GetStringFromResources("NBA_CONTRATS_EXCEPTION_MINIMUM_DUREE") + Localisation.GetColon();
                    texte += ex.Duree_min;
                    // The singular year label is used only for exactly one year. Any other count
                    // gets the plural resource.
                    if (ex.Duree_min == 1)
                    {
                        texte += " " + Localisation.GetStringFromResources("HISTORIQUE_ANNEE");
                    }
                    else
                    {
                        texte += " " + Localisation.GetStringFromResources("TRADE_CONDITION_ADD_JOUEUR_ANNEE");
                    }
                }

                if (ex.Duree_max != 0)
                {
                    texte += "<BR>";
                    texte += "<BR>";
                    texte += Localisation.GetStringFromResources("NBA_CONTRATS_EXCEPTION_MAXIMUM_DUREE") + Localisation.GetColon();
                    texte += ex.Duree_max;
                    if (ex.Duree_max == 1)
                    {
                        texte += " " + Localisation.GetStringFromResources("HISTORIQUE_ANNEE");
                    }
                    else
                    {
                        texte += " " + Localisation.GetStringFromResources("TRADE_CONDITION_ADD_JOUEUR_ANNEE");
                    }
                }

                textblock_explication_NBA.GetXamlHyperlink(texte);

                // Ajustement du salaire du joueur

                int leSalaire = System.Convert.ToInt32(textBox_salaire.Text) * 12;

                if (Devises_SVC.ConvertirDevisePourLaBDD(leSalaire) < _minSalaire && _minSalaire>0)
                {
                    // The box is set to the monthly equivalent of the violated bound, converted to
                    // the current currency and written without rounding.
                    textBox_salaire.SetText(Devises_SVC.ConvertirSommeDansMonnaieCourante((_minSalaire / 12.0),0).ToString());
                }
                else if (Devises_SVC.ConvertirDevisePourLaBDD(leSalaire) > _maxSalaire && _maxSalaire > 0)
                {
                    textBox_salaire.SetText(Devises_SVC.ConvertirSommeDansMonnaieCourante((_maxSalaire / 12.0),0).ToString());
                }


                double augmentationChoisie = getAugmentationChoisie();
                if (augmentationChoisie > _augmentationMax)
                {
                    textBox_augmentation.SetText(_augmentationMax.ToString());
                }
            }

            int erreurs = 0;
            satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreurs));

            RafraichirLesBacksDesLignes();
        }
        catch (Exception exception)
        {
            Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

    }

    /// <summary>
    /// Returns the typed raise percentage. A comma is accepted as the decimal separator, so "2,5"
    /// gives 2.5. Empty or unparsable text gives 0.
    /// </summary>
    private double getAugmentationChoisie()
    {
        double augmentationChoisie = 0;
        try
        {
            if (textBox_augmentation.Text.Length > 0)
            {
                String leNombreEnChaine = textBox_augmentation.Text.Replace(',','.');
                double.TryParse(leNombreEnChaine, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out augmentationChoisie);
            }

        }
        catch (Exception exception)
        {
            Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            textBox_augmentation.SetText("0");
        }
        return augmentationChoisie;
    }

    /// <summary>
    /// When the contract type changes, the type description and advice are shown, and the exception
    /// list is rebuilt for that type. This means exception bounds always come from a list valid for
    /// the current type. The exception matching the loaded contract is preselected, or else the
    /// first exception sorted by name.
    /// </summary>
    public void comboBox_type_contrat_SelectionChanged(ComboBox comboBox, ComboBox.OptionData item)
    {
        try
        {
            if (textblock_explication_type_contrat_NBA != null && comboBox_type_contrat.SelectedIndex > -1)
            {
                // Annotations
                string texte = Contrats_SVC.RechercherLaDescriptionDuTypeDeContrat(_typesContrats[comboBox_type_contrat.SelectedIndex].Item1);
                string conseil = Contrats_SVC.RechercherLeConseilDuTypeDeContrat(_typesContrats[comboBox_type_contrat.SelectedIndex].Item1);
                string txt = string.Empty;
                txt += texte;
                // Advice is added after a line break only when it is not empty.
                if (conseil.Length > 0)
                {
                    txt += "<BR>";
                    txt += conseil;
                }
                textblock_explication_type_contrat_NBA.GetXamlHyperlink(txt);

                var exes = ContratNBA_SVC.ListerToutesLesExceptionsPossibles(Partie_Memoire.Equipe_id, _joueur, _typesContrats[comboBox_type_contrat.SelectedIndex].Item1, Contrats_SVC.RechercherToutesLesAnciensContratsJoueur(_joueur.EtatCivil.IdJoueur, 50), Contrats_SVC.RechercherContratJoueurEnCours(_joueur.EtatCivil.IdJoueur));
                _exceptions = new List<Tuple<ExceptionNBA, string>>();
                for (var i = 0; i < exes.Count; i++)
                    _exceptions.Add(new Tuple<ExceptionNBA, string>(exes[i], Contrats_SVC.RechercherLeNomDeLException(exes[i].TypeException)));
                _exceptions = _exceptions.OrderBy(u => u.Item2).ToList();

                comboBox_exception.ClearItems();
                var option_exes = new List<ComboBox.OptionData>();
                for (var i = 0; i < _exceptions.Count; i++)
                    option_exes.Add(new ComboBox.OptionData(_exceptions[i].Item2) { isSelected = cj != null && cj.TypeException == _exceptions[i].Item1.TypeException });
                if (cj == null)
                    option_exes[0].isSelected = true;
                comboBox_exception.AddItems(option_exes);

                if (!_initEnCours)
                {
                    int erreurs = 0;
                    satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreurs));
                }

                RafraichirLesBacksDesLignes();
            }
        }
        catch (Exception exception)
        {
            Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Refreshes the satisfaction preview without the initialization guard, building the contract
    /// from the current form values.
    /// </summary>
    private void grid_satisfaction_Loaded(RectTransform transform, object controller, object tag)
    {
        int erreurs = 0;
        satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreurs));
    }

    /// <summary>
    /// A statut change only refreshes the satisfaction preview, outside initialization. Statut is
    /// validated and copied when the contract is rebuilt.
    /// </summary>
    public void comboBox_statut_SelectionChanged(ComboBox comboBox, ComboBox.OptionData item)
    {
        try
        {
            if (!_initEnCours)
            {
                int erreurs = 0;
                satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreurs));
            }
        }
        catch (Exception exception)
        {
            Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Unlike the other handlers, this one has no try/catch. The raise is parsed and clamped only
    /// inside the rebuilt contract, so it is not rewritten in the box here.
    /// </summary>
    public void textBox_augmentation_TextChanged(string newValue)
    {
        if (!_initEnCours)
        {
            int erreurs = 0;
            satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreurs));
        }
    }
}
