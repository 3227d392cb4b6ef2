/*
 * Shows a window where the user picks one of their team's scouts to send to observe a player. Init
 * stores the player id and sets the labels. Remplir then checks whether the player is already
 * being scouted. If not, it fills the combo box from the three scout slots of the team staff,
 * keeping only scouts whose IdPaysVisite is -1 and who have fewer than six reports, and records
 * each kept scout's report count in a list that runs parallel to the combo items. Choosing a scout
 * swaps in an InformationsScoutController card and shows the report count out of six, and
 * validating calls Scouting_SVC.FaireUneObservation.
 */
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes.Staffs;
using LibMETIER.IHM;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Humains;
using LibSVC.Joueurs;
using LibSVC.Scouting;
using LibTRANSVERSE.Helper;

using System;
using System.Collections.Generic;
using UnityEngine;

public class AskScoutingController : MonoBehaviour, IPageBPM
{
    public GameObject InformationScoutTemplate;
    public ExtendedTextController textBlockNomFenetre;
    public ExtendedTextController textBlockNombreRapports;
    public ExtendedButton boutonAnnuler;
    public ExtendedButton boutonValider;
    public ComboBox comboBoxScout;
    public GameObject gridObservation;

    /// <summary>
    /// Player to observe; set by Init and read by Remplir and boutonValider_MouseDown.
    /// </summary>
    private int idJoueur;
    private Scout scout;
    private List<Scout> scouts;
    /// <summary>
    /// Report counts, kept in the same order as the combo options, so an index from
    /// comboBoxScout.SelectedIndex picks the count of the selected scout.
    /// </summary>
    private List<int> nombreRapports;
    /// <summary>
    /// Scout card now shown; comboBoxScout_SelectionChanged destroys it before making a new one, so
    /// only one card exists at a time.
    /// </summary>
    private InformationsScoutController informations;
    /// <summary>
    /// Starts true; Remplir sets it to false when the player is already scouted or no scout
    /// qualifies.
    /// </summary>
    public bool Affichee = true;
    /// <summary>
    /// Suffix added to some localization keys, computed in Remplir from the player's sex through
    /// Design_SVC.RechercherStringSexe.
    /// </summary>
    private string femme;

    //Construit le Start
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Stores the player id and sets the localized title and button texts; the title key is built
    /// with femme as it stands at this call.
    /// </summary>
    public void Init(int idJoueur)
    {
        this.idJoueur = idJoueur;
        this.textBlockNomFenetre.Text = Localisation.GetStringFromResources("LISTE_OBSERVER" + this.femme);
        this.boutonAnnuler.SetText(Localisation.GetStringFromResources("TACTIQUE_ANNULER"));
        this.boutonValider.SetText(Localisation.GetStringFromResources("SCOUT_ENVOYER"));
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    /// <summary>
    /// Ignores the saved state and rebuilds everything from the services.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        this.Remplir();
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    //Méthode qui remplit l'écran
    public void Remplir()
    {
        try
        {
            // The sex suffix is computed first so that the popup keys below use it.
            this.femme = Design_SVC.RechercherStringSexe(Joueurs_SVC.RechercherSexeJoueur(this.idJoueur));
            // Staff of the current game team; if it is null, neither branch adds options or shows
            // a popup.
            Staff staffEquipe = Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).StaffObjet;
            this.nombreRapports = new List<int>();

            List<ComboBox.OptionData> scoutName = new List<ComboBox.OptionData>();
            this.comboBoxScout.ClearItems();

            this.scouts = new List<Scout>();

            // An already scouted player, checked at today's game date, hides the grid and shows an
            // OK popup without a callback, so the background popup is hidden here directly.
            if (Scouting_SVC.VerifierSiUnJoueurEstScoute(this.idJoueur, Partie_Memoire.DateActuelle))
            {
                this.gridObservation.gameObject.SetActive(false);
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("OBSERVER_POPUP_7" + this.femme), Localisation.GetStringFromResources("POPUP_INFO"), null, null, true, true);
                GameController.This.HideBackgroundPopup();
                this.Affichee = false;
            }
            else
            {
                if (staffEquipe != null)
                {
                    int nombre;

                    // The three slots go through the same test. For example, if Scout1 has 6
                    // reports and Scout2 has 2, Scout1 is skipped and Scout2 becomes the first and
                    // selected option, with 2 stored at index 0.
                    if (staffEquipe.Scout1 != null && staffEquipe.Scout1.IdPaysVisite == -1)
                    {
                        nombre = Scouting_SVC.RechercherLeNombreDeRapportsPourUnScout(staffEquipe.Scout1.Id, Partie_Memoire.DateActuelle);
                        if (nombre < 6)
                        {
                            this.scouts.Add(staffEquipe.Scout1);
                            this.nombreRapports.Add(nombre);
                            // isSelected is true only for the first option added, because
                            // scoutName.Count is 0 only at that point.
                            scoutName.Add(new ComboBox.OptionData(staffEquipe.Scout1.NomCourt, null, staffEquipe.Scout1, null, null) { isSelected = (scoutName.Count == 0) });
                        }
                    }

                    if (staffEquipe.Scout2 != null && staffEquipe.Scout2.IdPaysVisite == -1)
                    {
                        nombre = Scouting_SVC.RechercherLeNombreDeRapportsPourUnScout(staffEquipe.Scout2.Id, Partie_Memoire.DateActuelle);
                        if (nombre < 6)
                        {
                            this.scouts.Add(staffEquipe.Scout2);
                            this.nombreRapports.Add(nombre);
                            scoutName.Add(new ComboBox.OptionData(staffEquipe.Scout2.NomCourt, null, staffEquipe.Scout2, null, null) { isSelected = (scoutName.Count == 0) });
                        }
                    }

                    if (staffEquipe.Scout3 != null && staffEquipe.Scout3.IdPaysVisite == -1)
                    {
                        nombre = Scouting_SVC.RechercherLeNombreDeRapportsPourUnScout(staffEquipe.Scout3.Id, Partie_Memoire.DateActuelle);
                        if (nombre < 6)
                        {
                            this.scouts.Add(staffEquipe.Scout3);
                            this.nombreRapports.Add(nombre);
                            scoutName.Add(new ComboBox.OptionData(staffEquipe.Scout3.NomCourt, null, staffEquipe.Scout3, null, null)
                            {
                                isSelected = (scoutName.Count == 0)
                            });
                        }
                    }

                    // The combo is filled in one call, and only when at least one scout qualified.
                    if (this.scouts.Count > 0)
                    {
                        this.comboBoxScout.AddItems(scoutName);
                    }
                    else
                    {
                        this.gridObservation.gameObject.SetActive(false);
                        // No usable scout: the grid is hidden and the OK popup's ClickConfirmation
                        // hides the background.
                        GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("OBSERVER_POPUP_5"), Localisation.GetStringFromResources("POPUP_INFO"), this.ClickConfirmation);
                        this.Affichee = false;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed, leaving the window as far as it got.
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Popup callback; it ignores the result and tag and only hides the background popup.
    /// </summary>
    private void ClickConfirmation(PopupResult popupResult, object tag)
    {
        GameController.This.HideBackgroundPopup();
    }

    public void comboBoxScout_SelectionChanged(ComboBox comboBox, ComboBox.OptionData newItem)
    {
        // SelectedIndex is below zero when nothing is selected, and then nothing changes.
        if (this.comboBoxScout.SelectedIndex >= 0)
        {
            // The option Tag holds the Scout object given when the option was built in Remplir.
            this.scout = (Scout)this.comboBoxScout.SelectedItem.Tag;

            if (this.informations != null)
            {
                Destroy(this.informations.gameObject);
            }

            // A fresh card is built from the template and given the scout with default flags, so
            // the mission, contract and photo stay shown.
            this.informations = Instantiate(this.InformationScoutTemplate).GetComponent<InformationsScoutController>();
            this.informations.Init(this.scout);
            this.informations.Remplir();

            // Anchors and pivot at top centre with zero offsets, so the card hangs from the top
            // middle of its cell.
            RectTransform t = this.informations.transform as RectTransform;
            t.anchorMin = new Vector2(0.5f, 1f);
            t.anchorMax = new Vector2(0.5f, 1f);
            t.pivot = new Vector2(0.5f, 1f);
            t.offsetMin = Vector2.zero;
            t.offsetMax = Vector2.zero;

            // Places the card in row 2, column 0 of the gridObservation layout.
            GridElement grille = this.informations.GetComponent<GridElement>();
            grille.row = 2;
            grille.column = 0;

            // Passing false keeps the local anchors set above instead of keeping the world
            // position.
            this.informations.transform.SetParent(this.gridObservation.transform, false);

            // Shows the count against the limit of 6 used in Remplir, for example "…: 2/6".
            this.textBlockNombreRapports.Text = Localisation.GetStringFromResources("SCOUT_NOMBRE_RAPPORT_EN_COURS") + Localisation.GetColon() + this.nombreRapports[this.comboBoxScout.SelectedIndex] + "/" + 6;
        }
    }

    //Méthode qui s'occupe du clique sur le bouton annuler
    public void boutonAnnuler_MouseDown()
    {
        // Hides the grid, then removes this window and the background popup.
        this.gridObservation.gameObject.SetActive(false);
        GameController.This.RemoveWindowOver(this.gameObject);
        GameController.This.HideBackgroundPopup();
    }

    //Méthode qui s'occupe du clique sur le bouton valider
    public void boutonValider_MouseDown()
    {
        try
        {
            if (this.comboBoxScout.SelectedIndex >= 0)
            {
                // The scout comes from the selected option's Tag, not from the scout field.
                Scout scoutTempo = (Scout)this.comboBoxScout.SelectedItem.Tag;

                // phase d'acquisition
                Scouting_SVC.FaireUneObservation(this.idJoueur, scoutTempo, Partie_Memoire.Equipe_id);

                // The window is removed first; then the player's context menu is refilled; then
                // the confirmation popup shows, with #j1 replaced by the player's full name.
                GameController.This.RemoveWindowOver(this.gameObject);
                GameController.This.LeftComponentPlayer.RemplirContexteMenuInteragir(Joueurs_SVC.RechercherJoueurParId(this.idJoueur));
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("OBSERVER_POPUP_8" + this.femme).Replace("#j1", Joueurs_SVC.RechercherNomCompletJoueur(this.idJoueur)), Localisation.GetStringFromResources("POPUP_INFO"), this.ClickConfirmation);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Returns an empty state, since RemplirBack rebuilds from the services anyway.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();

        return state;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
