/*
 * Shows one scout's card: name, flag, age, photo, renown stars, contract end, yearly salary and
 * mission status. Init must be called before Remplir, because Remplir reads the scout field. Its
 * flags hide the mission line, the contract and salary lines, or the photo.
 * ChangerDisponibiliteScout writes the mission text and, when an ongoing country operation has
 * days left, adds a cancel link. That link opens a yes/no popup; a yes ends the operation and then
 * refreshes this card and any ObserverController under the central grid.
 */
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes.Staffs;
using LibMETIER.IHM;
using LibMETIER.Scouting;
using LibSVC.Devises;
using LibSVC.Geographie;
using LibSVC.Humains;
using LibSVC.Scouting;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

public class InformationsScoutController : MonoBehaviour, IPageBPM
{
    public Scout scout;

    public ExtendedTextController textBlockDisponibilite;
    public ExtendedTextController textBlockFinContrat;
    public ExtendedTextController textBlockSalaire;
    public ExtendedTextController textBlockNom;
    public ExtendedImageController image_renomee;
    public ExtendedImageController imagePays;
    public ExtendedTextController textBlockAge;
    public ExtendedImageController photoScout;
    /// <summary>
    /// Read in Remplir, unlike the other Init flags, which deactivate their text objects right
    /// away.
    /// </summary>
    private bool _cacher_photos;

    public void Init(Scout scout, bool cacher_mission_actuelle = false, bool cacher_contrat_scout = false, bool cacher_photos = false)
    {
        // The mission and contract flags only ever deactivate objects here; a false value does not
        // reactivate them.
        this.scout = scout;
        _cacher_photos = cacher_photos;

        if (cacher_mission_actuelle)
        {
            this.textBlockDisponibilite.gameObject.SetActive(false);
        }
        if (cacher_contrat_scout)
        {
            this.textBlockFinContrat.gameObject.SetActive(false);
            this.textBlockSalaire.gameObject.SetActive(false);
        }
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public void RemplirBack(StateUserControl state)
    {
        this.Remplir();
    }

    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();

        return state;
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void Remplir()
    {
        try
        {
            // Every field comes from the scout given to Init; a null scout ends in the catch
            // below.
            this.textBlockNom.Text = this.scout.NomComplet;

            this.imagePays.SetDefaultSizeLogo(Styles.LogoSize.Normal);
            // The flag is looked up from the scout's nationality id at normal logo size.
            this.imagePays.SetupFlag(Pays_SVC.RechercherPaysParId(this.scout.NationaliteId), false);

            this.textBlockAge.Text = this.scout.Age + " " + Localisation.GetStringFromResources("GENERAL_ANS");

            // With the photo hidden no face lookup is made; otherwise the image is activated,
            // since an earlier fill may have hidden it.
            if (_cacher_photos == true)
            {
                photoScout.gameObject.SetActive(false);
            }
            else
            {
                // récupère l'image de la personne
                this.photoScout.gameObject.SetActive(true);

                this.photoScout.SetPath(Humains_SVC.RechercherLaFaceDeLaPersonne(this.scout));
            }
            
            // The star sprite is picked from the Renommee percentage, and the tooltip repeats the
            // renown as text.
            this.image_renomee.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(this.scout.Renommee).texture);
            this.image_renomee.Tooltip = Localisation.GetStringFromResources("STAFF_RENOMMEE") + Localisation.GetColon() + this.scout.RenommeeString;

            // Contract end uses the "d" short date pattern of the current culture.
            this.textBlockFinContrat.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_FIN") + Localisation.GetColon() + this.scout.DateFinContrat.ToString("d", Localisation.CurrentCulture);

            // Yearly salary is the monthly salary times 12, converted into the current currency,
            // turned into an Int64 and formatted by Utils.Pointf. For example, 1000 a month gives
            // 12000 before conversion.
            this.textBlockSalaire.Text = LibTRANSVERSE.Helper.Utils.Pointf(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(this.scout.SalaireMensuel * 12, 0))) + " " + Devises_SVC.GetAbreviationDevise() + Localisation.GetStringFromResources("STAFF_PAR_AN");

            // changement de la disponibilité du scout
            this.ChangerDisponibiliteScout();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Builds the mission line text and its hyperlink list and hands both to
    /// textBlockDisponibilite.
    /// </summary>
    public void ChangerDisponibiliteScout()
    {
        try
        {
            string stringMission = string.Empty;
            List<AffichageDesHyperlinks> listeOfHyperlinks = new List<AffichageDesHyperlinks>();


            // Only an IdPaysVisite above zero counts as a mission; any other value, -1 included,
            // shows the available text.
            if (this.scout.IdPaysVisite > 0)
            {
                string orDate = string.Empty;
                string stringPays = Pays_SVC.RechercherPaysParId(this.scout.IdPaysVisite).NomPays;

                // The scout may have no ongoing operation; nombreDeJours then stays 0 and neither
                // the day text nor the link is added.
                ScoutingPays operation = Scouting_SVC.RechercherUneOperationDeScoutingDansUnPaysEnCoursSelonIdScout(this.scout.IdScout);

                int nombreDeJours = 0;
                if (operation != null)
                {
                    // Remaining days are rounded: an end date 3.6 days after the game date gives
                    // 4, and a past end date gives zero or less, which adds no day text.
                    nombreDeJours = Convert.ToInt32(Math.Round((operation.DateFin - Partie_Memoire.DateActuelle).TotalDays));
                }

                if (nombreDeJours > 0)
                {
                    // Exactly 1 day uses the singular key; for example 5 days uses the plural key
                    // with #nb replaced by 5.
                    orDate = nombreDeJours > 1 ? Localisation.GetStringFromResources("SCOUTING_MISSION_LEFT_DAYS_X").Replace("#nb", nombreDeJours.ToString()) : Localisation.GetStringFromResources("SCOUTING_MISSION_LEFT_DAYS_1");
                }

                // The parenthesis opened here is closed at the end of this branch whether or not a
                // link is added.
                stringMission += Localisation.GetStringFromResources("SCOUT_EN_MISSION") + " (" + stringPays + (orDate.Length > 0 ? " - " + orDate : string.Empty);
                if (operation != null && nombreDeJours > 0)
                {
                    // #link marks where GetXamlHyperlink puts the cancel text; clicking it calls
                    // AnnulerMission with the operation id as tag.
                    stringMission += " - #link";
                    listeOfHyperlinks.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("SCOUTING_CANCEL_BUTTON"), AnnulerMission, operation.Id));
                }

                stringMission += ")";
            }
            else
            {
                stringMission += Localisation.GetStringFromResources("SCOUT_DISPONIBLE_MISSION");
            }

            this.textBlockDisponibilite.GetXamlHyperlink(stringMission, listeOfHyperlinks);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Link callback; it passes the operation id from the tag on to the confirmation popup.
    /// </summary>
    public void AnnulerMission(RectTransform transform, object controller, object tag)
    {
        try
        {
            GameController.This.Afficher_pop_up(PopupType.YesNo, Localisation.GetStringFromResources("SCOUTING_CANCEL_CONFIRMATION").Replace("#name", this.scout.NomComplet), Localisation.GetStringFromResources("DRAFT_CONFIRMATION_TITLE"), this.CancelMissionConfirmation, tag);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Only a Yes answer acts; any other answer leaves the mission in place.
    /// </summary>
    private void CancelMissionConfirmation(PopupResult popupResult, object tag)
    {
        if (popupResult == PopupResult.Yes)
        {
            // Tag is the operation id set when the link was built.
            int idOperation = Convert.ToInt32(tag);

            // Ends the operation, then refills this card so the mission line shows the new state.
            Scouting_SVC.FinDePeriodeDeScoutSurUnpays(this.scout.IdScout, idOperation);
            this.Remplir();

            // Refreshes an ObserverController under the central grid if one is there, so it also
            // shows the change.
            ObserverController toto = GameController.This.grid_centre.GetComponentInChildren<ObserverController>();
            if (toto != null)
            {
                toto.Remplir();
            }
        }
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
