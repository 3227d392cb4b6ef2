/*
 * Drives a cascading load dialog: Init fetches every viewable system once, then each radio choice
 * filters that list and builds the next row of radios, in the order formation, defense, shooter,
 * end type, and finally the systems themselves. The chosen filter values live in private fields
 * that later callbacks read, so the levels have to be picked in order, and each level clears the
 * grids below it before rebuilding. A radio is enabled only when at least one system matches it.
 * Picking a system enables the validate button, whose click hands that system's name to the parent
 * and closes the window.
 */
using Assets.Prefabs.Plays;
using LibCONSTANTES.Systemes;
using LibMEMOIRE;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibSVC.Systemes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LoadPlayController : MonoBehaviour
{
    /// <summary>
    /// Root panel of the dialog, switched off and back on by Init.
    /// </summary>
    public GameObject grid_charger;
    public ExtendedButton bouton_valider_charger;

    public ExtendedButton bouton_annuler_charger;

    public GameObject grid_charger_joueur_qui_tire;

    public GameObject grid_charger_defense;

    public GameObject grid_charger_formation;

    public GameObject grid_charger_nom_systeme;

    public GameObject grid_charger_type_fin;

    public ExtendedTextController titre_charger_systeme;

    /// <summary>
    /// Supplies the femme suffix for post labels and receives the chosen system on validation.
    /// </summary>
    private CreationPlayController _parent;
    /// <summary>
    /// Loaded once per Init; every later filter queries this list, so calling Init again is what
    /// refreshes it.
    /// </summary>
    private List<Systeme> _listeDesSystemesQuiPeuventEtreCharges;
    /// <summary>
    /// Chosen filter values, each read from the checked radio's Tag and combined by the deeper
    /// callbacks.
    /// </summary>
    private int _typeFormationChoisie;
    private int _typeDefenseChoisie;
    private int _typeJoueurChoisi;
    private int _typeFinChoisie;
    /// <summary>
    /// IdSysteme of the last checked system, read by the validate click.
    /// </summary>
    private int _systemeChoisi;

    /// <summary>
    /// ouvre la fenêtre de charger le système
    /// </summary>
    /// <param name="parent"></param>
    public void Init(CreationPlayController parent)
    {
        _parent = parent;

        grid_charger.gameObject.SetActive(false);

        bouton_valider_charger.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_CHARGER"), true);
        bouton_annuler_charger.SetText(LibLOCA.Localisation.GetStringFromResources("NEWSYS_ANNULER"), true);

        // Validation stays off until radioChargerSystemeChecked sees a positive system id.
        bouton_valider_charger.IsEnabled = false;

        grid_charger.gameObject.SetActive(true);

        RemplirSystemesACharger();
    }


    /// <summary>
    /// Remplit les systèmes qui peuvent etre charger pour les afficher ensuite
    /// </summary>
    private void RemplirSystemesACharger()
    {
        try
        {
            // Clearing all five grids lets Init be called again without stacking a second set of
            // radios.
            GameController.This.Prefabs.ClearChildren(grid_charger_joueur_qui_tire.gameObject);
            GameController.This.Prefabs.ClearChildren(grid_charger_defense.gameObject);
            GameController.This.Prefabs.ClearChildren(grid_charger_formation.gameObject);
            GameController.This.Prefabs.ClearChildren(grid_charger_nom_systeme.gameObject);
            GameController.This.Prefabs.ClearChildren(grid_charger_type_fin.gameObject);

            titre_charger_systeme.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_CHARGER_TITRE");


            // Static service call returning the systems that may be viewed; its result is shared
            // by every level.
            _listeDesSystemesQuiPeuventEtreCharges = Systemes_SVC.RecherchesTouslesObjetsSystemesVisualisables();

            for (int i = 0; i < _listeDesSystemesQuiPeuventEtreCharges.Count; i++)
            {
                // Each system's end type must be computed here, because
                // radioChargerJoueurQuiTireChecked and radioChargerTypeFinChecked filter on
                // TypeDeFinDuSysteme.
                _listeDesSystemesQuiPeuventEtreCharges[i].CalculerTypeDeFin();
            }


            // A single ToggleGroup, created on the first radio of the level, makes the radios of
            // this level mutually exclusive.
            ToggleGroup toggleGroup = null;

            //Radio pour type formation
            for (int type_formation = 0; type_formation < 2; type_formation++)
            {
                // Two formation radios, with values 0 and 1.
                GameObject radioObject = Instantiate(GameController.This.Prefabs.RadioButton);

                //on prend le toggle group (qui est sur le parent) du premier objet s'il existe déjà une fois que cela a été instancié, sinon il est à null et on l'affecte
                ExtendedCheckbox radioLeviersBtn = radioObject.GetComponent<ExtendedCheckbox>();
                if (toggleGroup == null)
                {
                    toggleGroup = radioLeviersBtn.gameObject.AddComponent<ToggleGroup>();
                }
                radioLeviersBtn.group = toggleGroup;
                // Label key is built from the value, for example FORMATION_ATTAQUE_1.
                radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("FORMATION_ATTAQUE_" + type_formation);
                // The Tag carries the formation value, which the callback reads back with
                // Convert.ToInt32.
                radioLeviersBtn.Tag = type_formation;

                // Greyed out when no loadable system starts in this formation; for example, if
                // every system has FormationDepart 1, radio 0 is disabled.
                radioLeviersBtn.IsEnabled = _listeDesSystemesQuiPeuventEtreCharges.Count(u => u.FormationDepart == type_formation) > 0;

                radioLeviersBtn.CheckedChanged.AddListener(radioChargerTypeFormationChecked);

                // Passing false keeps the prefab's local layout rather than its world position, so
                // the grid positions it.
                radioLeviersBtn.transform.SetParent(grid_charger_formation.transform, false);
            }
        }
        catch (Exception e)
        {
            // Errors are logged with the class and method name and not rethrown, so a partly built
            // row can remain on screen.
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Second level: rebuilds the six defense radios for the chosen formation.
    /// </summary>
    private void radioChargerTypeFormationChecked(ExtendedCheckbox checkbox, bool value)
    {
        try
        {
            // Toggle groups also fire for the radio being unchecked with false; ignoring that call
            // means only the newly checked radio rebuilds the levels below.
            if (value)
            {
                // Every grid below formation is emptied; the formation row itself stays.
                GameController.This.Prefabs.ClearChildren(grid_charger_joueur_qui_tire.gameObject);
                GameController.This.Prefabs.ClearChildren(grid_charger_defense.gameObject);
                GameController.This.Prefabs.ClearChildren(grid_charger_nom_systeme.gameObject);
                GameController.This.Prefabs.ClearChildren(grid_charger_type_fin.gameObject);

                _typeFormationChoisie = Convert.ToInt32(checkbox.Tag);

                ToggleGroup toggleGroup = null;

                // Narrowed once here so that each defense radio's enable test only counts systems
                // of the chosen formation.
                List<Systeme> listeSystemes = _listeDesSystemesQuiPeuventEtreCharges.Where(u => u.FormationDepart == _typeFormationChoisie).ToList();

                //Radio pour type defense
                for (int type_defense = 0; type_defense <= 5; type_defense++)
                {
                    // Defense values run from 0 through 5, and the switch below maps each one to
                    // its label key.
                    GameObject radioObject = Instantiate(GameController.This.Prefabs.RadioButton);

                    //on prend le toggle group (qui est sur le parent) du premier objet s'il existe déjà une fois que cela a été instancié, sinon il est à null et on l'affecte
                    ExtendedCheckbox radioLeviersBtn = radioObject.GetComponent<ExtendedCheckbox>();
                    if (toggleGroup == null)
                    {
                        toggleGroup = radioLeviersBtn.gameObject.AddComponent<ToggleGroup>();
                    }
                    radioLeviersBtn.group = toggleGroup;
                    radioLeviersBtn.Tag = type_defense;

                    // Enabled only if some system of the chosen formation uses this defense type.
                    radioLeviersBtn.IsEnabled = listeSystemes.Count(u => u.TypeDeDefense == type_defense) > 0;

                    radioLeviersBtn.CheckedChanged.AddListener(radioChargerTypeDefenseChecked);

                    switch (type_defense)
                    {
                        case 0:
                            radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_INDIV_DEMI");
                            break;
                        case 1:
                            radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_INDIV_TOUT");
                            break;
                        case 2:
                            radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_ZONE_23");
                            break;
                        case 3:
                            radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_ZONE_32");
                            break;
                        case 4:
                            radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("NEWSYS_ZONE_131");
                            break;
                        case 5:
                            radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("ZONE_PRESS");
                            break;
                    }

                    radioLeviersBtn.transform.SetParent(grid_charger_defense.transform, false);
                }
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Third level: builds a "not finished" radio followed by one radio for each post from 1 to 5.
    /// </summary>
    private void radioChargerTypeDefenseChecked(ExtendedCheckbox checkbox, bool value)
    {
        try
        {
            if (value)
            {
                GameController.This.Prefabs.ClearChildren(grid_charger_joueur_qui_tire.gameObject);
                GameController.This.Prefabs.ClearChildren(grid_charger_nom_systeme.gameObject);
                GameController.This.Prefabs.ClearChildren(grid_charger_type_fin.gameObject);

                // Kept in a field because the two deeper callbacks repeat this filter.
                _typeDefenseChoisie = Convert.ToInt32(checkbox.Tag);

                List<Systeme> listeSystemes = _listeDesSystemesQuiPeuventEtreCharges.Where(u => u.FormationDepart == _typeFormationChoisie && u.TypeDeDefense == _typeDefenseChoisie).ToList();

                // Still null, so the first radio below creates the group, and the five post radios
                // then join it.
                ToggleGroup toggleGroup = null;

                GameObject radioObject = Instantiate(GameController.This.Prefabs.RadioButton);

                //on prend le toggle group (qui est sur le parent) du premier objet s'il existe déjà une fois que cela a été instancié, sinon il est à null et on l'affecte
                ExtendedCheckbox radioLeviersBtn = radioObject.GetComponent<ExtendedCheckbox>();
                if (toggleGroup == null)
                {
                    toggleGroup = radioLeviersBtn.gameObject.AddComponent<ToggleGroup>();
                }
                radioLeviersBtn.group = toggleGroup;
                // Tag 0 selects systems whose JoueurQuiTire is 0, which are labelled with the
                // SYSTEME_NON_FINI key.
                radioLeviersBtn.Tag = 0;
                radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("SYSTEME_NON_FINI");

                // Same rule as the posts: enabled only if at least one filtered system matches.
                radioLeviersBtn.IsEnabled = listeSystemes.Count(u => u.JoueurQuiTire == 0) > 0;

                radioLeviersBtn.CheckedChanged.AddListener(radioChargerJoueurQuiTireChecked);

                radioLeviersBtn.transform.SetParent(grid_charger_joueur_qui_tire.transform, false);


                //Radio pour type de joueur
                for (int type_poste = 1; type_poste <= 5; type_poste++)
                {
                    radioObject = Instantiate(GameController.This.Prefabs.RadioButton);

                    //on prend le toggle group (qui est sur le parent) du premier objet s'il existe déjà une fois que cela a été instancié, sinon il est à null et on l'affecte
                    radioLeviersBtn = radioObject.GetComponent<ExtendedCheckbox>();
                    if (toggleGroup == null)
                    {
                        toggleGroup = radioLeviersBtn.gameObject.AddComponent<ToggleGroup>();
                    }
                    radioLeviersBtn.group = toggleGroup;
                    radioLeviersBtn.Tag = type_poste;

                    radioLeviersBtn.IsEnabled = listeSystemes.Count(u => u.JoueurQuiTire == type_poste ) > 0;

                    radioLeviersBtn.CheckedChanged.AddListener(radioChargerJoueurQuiTireChecked);

                    switch (type_poste)
                    {
                        case 1:
                            // The parent's femme value is appended to the key, so each post label
                            // comes from a suffixed key, for example "POSTE_MENEUR" followed by
                            // that value.
                            radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("POSTE_MENEUR" + _parent.femme);
                            break;
                        case 2:
                            radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("POSTE_ARRIERE" + _parent.femme);
                            break;
                        case 3:
                            radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("POSTE_AILIER" + _parent.femme);
                            break;
                        case 4:
                            radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("POSTE_INTERIEUR" + _parent.femme);
                            break;
                        case 5:
                            radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("POSTE_PIVOT" + _parent.femme);
                            break;
                    }

                    radioLeviersBtn.transform.SetParent(grid_charger_joueur_qui_tire.transform, false);
                }
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Fourth level, with two branches: shooter 0 lists the systems directly, while any other post
    /// shows the end-type radios.
    /// </summary>
    private void radioChargerJoueurQuiTireChecked(ExtendedCheckbox checkbox, bool value)
    {
        try
        {
            if (value)
            {
                GameController.This.Prefabs.ClearChildren(grid_charger_nom_systeme.gameObject);
                GameController.This.Prefabs.ClearChildren(grid_charger_type_fin.gameObject);

                _typeJoueurChoisi = Convert.ToInt32(checkbox.Tag);

                // Filters on formation, defense and shooter together, using the fields set by the
                // earlier levels.
                List<Systeme> _listeDesSystemes = _listeDesSystemesQuiPeuventEtreCharges.Where(u => u.FormationDepart == _typeFormationChoisie && u.TypeDeDefense == _typeDefenseChoisie && u.JoueurQuiTire == _typeJoueurChoisi).ToList();

                ToggleGroup toggleGroup = null;

                //soit c'est le 1ere niveau : non fini, on liste par système tous les systèmes
                if (_typeJoueurChoisi == 0)
                {
                    // For shooter 0 the end-type level is skipped: each system becomes a radio in
                    // grid_charger_type_fin and is wired straight to radioChargerSystemeChecked.
                    for (int i = 0; i < _listeDesSystemes.Count; i++)
                    {
                        GameObject radioObject = Instantiate(GameController.This.Prefabs.RadioButton);

                        //on prend le toggle group (qui est sur le parent) du premier objet s'il existe déjà une fois que cela a été instancié, sinon il est à null et on l'affecte
                        ExtendedCheckbox radioLeviersBtn = radioObject.GetComponent<ExtendedCheckbox>();
                        if (toggleGroup == null)
                        {
                            toggleGroup = radioLeviersBtn.gameObject.AddComponent<ToggleGroup>();
                        }
                        radioLeviersBtn.group = toggleGroup;
                        // The Tag holds IdSysteme, which the final callback stores and validation
                        // looks up.
                        radioLeviersBtn.Tag = _listeDesSystemes[i].IdSysteme;
                        // Duration is ticks times INTERVAL_TICK divided by 1000; for example, if
                        // INTERVAL_TICK were 40, 250 ticks would give 10000 / 1000 = 10.
                        double dureeBasket = ((double)_listeDesSystemes[i].DureeSystemeBaseEnTicks * Systemes_CONSTANTES.INTERVAL_TICK) / 1000d;
                        // Rounded to one decimal, so 12.34 becomes 12.3; Math.Round's default
                        // rounds midpoints to even, so 0.25 becomes 0.2.
                        dureeBasket = Math.Round(dureeBasket, 1);

                        radioLeviersBtn.IsEnabled = true;

                        radioLeviersBtn.CheckedChanged.AddListener(radioChargerSystemeChecked);
                        // The label is the name, a non-editable marker when protection is not
                        // PUBLIC, two spaces, then the duration and the localized unit.
                        radioLeviersBtn.Text = _listeDesSystemes[i].Nom + (_listeDesSystemes[i].Protection != PROTECTION_SYSTEME.PUBLIC ? " " + LibLOCA.Localisation.GetStringFromResources("NEWSYS_NON_MODIFIABLE") : string.Empty) + "  " + dureeBasket.ToString() + " " + LibLOCA.Localisation.GetStringFromResources("S");

                        radioLeviersBtn.transform.SetParent(grid_charger_type_fin.transform, false);
                    }
                }
                //soit  : si le joueur a un système qui termine alors on regroupe les types de fin pour chaque joueur qui peut lancer et finir le tir
                else
                {
                    //Radio pour type de fin
                    for (int _type_fin = 0; _type_fin <= 3; _type_fin++)
                    {
                        // End types run from 0 through 3, and the switch below maps them to the
                        // 3-point, 2-point, PEN and TINT label keys.
                        GameObject radioObject = Instantiate(GameController.This.Prefabs.RadioButton);

                        //on prend le toggle group (qui est sur le parent) du premier objet s'il existe déjà une fois que cela a été instancié, sinon il est à null et on l'affecte
                        ExtendedCheckbox radioLeviersBtn = radioObject.GetComponent<ExtendedCheckbox>();
                        if (toggleGroup == null)
                        {
                            toggleGroup = radioLeviersBtn.gameObject.AddComponent<ToggleGroup>();
                        }
                        radioLeviersBtn.group = toggleGroup;
                        // The end-type value goes in the Tag, which radioChargerTypeFinChecked
                        // reads back.
                        radioLeviersBtn.Tag = _type_fin;

                        //Si on a un système qui peut terminer par ce type de fin alors on rajoute ce type de fin dans la liste
                        radioLeviersBtn.IsEnabled = _listeDesSystemes.Count(u => u.TypeDeFinDuSysteme == _type_fin) > 0;

                        // Enabled above only when a system of this shooter ends with this type,
                        // which relies on CalculerTypeDeFin having run during Init.
                        radioLeviersBtn.CheckedChanged.AddListener(radioChargerTypeFinChecked);

                        switch (_type_fin)
                        {
                            case 0:
                                radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("LISTE_AFFICHAGE_3PTS");
                                break;
                            case 1:
                                radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("LISTE_AFFICHAGE_2PTS");
                                break;
                            case 2:
                                radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("LISTE_AFFICHAGE_PEN");
                                break;
                            case 3:
                                radioLeviersBtn.Text = LibLOCA.Localisation.GetStringFromResources("LISTE_AFFICHAGE_TINT");
                                break;
                        }
                        radioLeviersBtn.transform.SetParent(grid_charger_type_fin.transform, false);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Fifth level: lists the systems that match all four filters.
    /// </summary>
    private void radioChargerTypeFinChecked(ExtendedCheckbox checkbox, bool value)
    {
        try
        {
            if (value)
            {
                // Only the system grid is cleared; the end-type radios stay so that another end
                // type can be picked.
                GameController.This.Prefabs.ClearChildren(grid_charger_nom_systeme.gameObject);

                _typeFinChoisie = Convert.ToInt32(checkbox.Tag);

                // Matches the same four criteria as the enabled end-type radio, so the list is not
                // empty when that radio was clickable.
                List<Systeme> listeSystemes = _listeDesSystemesQuiPeuventEtreCharges.Where(u => u.FormationDepart == _typeFormationChoisie && u.TypeDeDefense == _typeDefenseChoisie && u.JoueurQuiTire == _typeJoueurChoisi && u.TypeDeFinDuSysteme == _typeFinChoisie).ToList();

                ToggleGroup toggleGroup = null;

                for (int i = 0; i < listeSystemes.Count; i++)
                {
                    GameObject radioObject = Instantiate(GameController.This.Prefabs.RadioButton);

                    //on prend le toggle group (qui est sur le parent) du premier objet s'il existe déjà une fois que cela a été instancié, sinon il est à null et on l'affecte
                    ExtendedCheckbox radioLeviersBtn = radioObject.GetComponent<ExtendedCheckbox>();
                    if (toggleGroup == null)
                    {
                        toggleGroup = radioLeviersBtn.gameObject.AddComponent<ToggleGroup>();
                    }
                    radioLeviersBtn.group = toggleGroup;
                    // IdSysteme again, so both paths to radioChargerSystemeChecked provide the
                    // same kind of Tag.
                    radioLeviersBtn.Tag = listeSystemes[i].IdSysteme;

                    radioLeviersBtn.IsEnabled = true;

                    radioLeviersBtn.CheckedChanged.AddListener(radioChargerSystemeChecked);
                    // Same ticks-to-seconds formula and one-decimal rounding as the shooter-0
                    // branch.
                    double dureeBasket = ((double)listeSystemes[i].DureeSystemeBaseEnTicks * Systemes_CONSTANTES.INTERVAL_TICK) / 1000d;
                    dureeBasket = Math.Round(dureeBasket, 1);
                    radioLeviersBtn.Text = listeSystemes[i].Nom + (listeSystemes[i].Protection != PROTECTION_SYSTEME.PUBLIC ? " " + LibLOCA.Localisation.GetStringFromResources("NEWSYS_NON_MODIFIABLE") : string.Empty) + "  " + dureeBasket.ToString() + " " + LibLOCA.Localisation.GetStringFromResources("S");

                    radioLeviersBtn.transform.SetParent(grid_charger_nom_systeme.transform, false);
                }
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Final level: records the chosen system and unlocks validation.
    /// </summary>
    private void radioChargerSystemeChecked(ExtendedCheckbox checkbox, bool value)
    {
        try
        {
            if (value)
            {
                // Reads the IdSysteme placed in the Tag by either listing branch.
                _systemeChoisi = Convert.ToInt32(checkbox.Tag);

                //on active le bouton quand un système a été choisi
                if (_systemeChoisi > 0)
                {
                    // The button is enabled only for positive ids.
                    bouton_valider_charger.IsEnabled = true;
                }
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Validation: the parent loads the chosen system, then the popup closes.
    /// </summary>
    public void bouton_valider_charger_Click()
    {
        try
        {
            // The parent gets a fresh VisualiserSysteme, built with null, before loading.
            _parent._visualisation = new VisualiserSysteme(null);

            // The system is found by id and passed on by name. If no id matches, FirstOrDefault
            // gives null and reading Nom throws; the exception is logged and the window stays
            // open.
            _parent.Charger_Systeme(_listeDesSystemesQuiPeuventEtreCharges.Where(u => u.IdSysteme == _systemeChoisi).FirstOrDefault().Nom);

            // Closing happens only after a successful load, since an exception skips these two
            // calls.
            GameController.This.RemoveWindowOver(this.gameObject);
            GameController.This.HideBackgroundPopup(true);

        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Closes the popup and its background without touching the parent or the chosen values.
    /// </summary>
    public void bouton_annuler_charger_Click()
    {
        try
        {
            GameController.This.RemoveWindowOver(this.gameObject);
            GameController.This.HideBackgroundPopup(true);

        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

}
