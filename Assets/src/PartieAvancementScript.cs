using System;
using Assets.Prefabs.Design.InformationsSimulation;
using LibCONSTANTES.IHM;
using LibCONSTANTES.Joueurs;
using LibCONSTANTES.Options;
using LibCONSTANTES.Parties;
using LibLOCA;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER.IHM;
using LibMETIER.Simulations;
using LibSVC.Simulations;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Progress screen during simulation: title, progress bar, hints, stop button and a live event
/// feed.
/// </summary>
public class PartieAvancementScript : MonoBehaviour
{
    #region Membres

    public TextController Title;
    public ProgressBarController Avancement;
    public ExtendedButton ButtonStopSimulation;
    public TextController TextblockSpace;
    public GameObject parent;
    public HintsController hints;
    public GameObject ContentInformations;
    private DateTime _dateDuJour;
    private DateTime _dateDernierAjoutInformation;
    private DateTime _dateDernierCalculStat;
    private DateTime _lastAstuceUpdate = DateTime.Now;
    private bool refreshInformations;
    private bool _isRefreshOver;
    public GameObject loadingAnimation;

    #endregion Membres

    #region MonoBehaviour

    private void Start()
    {
        ButtonStopSimulation.SetText(Localisation.GetStringFromResources("STOP_SIMULATION"));
        _dateDernierAjoutInformation = DateTime.Now;
        // MinValue makes the first statistic check pass immediately.
        _dateDernierCalculStat = DateTime.MinValue;
        // Clears pending events so the feed starts from a fresh queue.
        SimulationInformations_SVC.ResetInformationsSimulation();
    }

    private void Update()
    {
    }

    #endregion MonoBehaviour

    #region Méthodes Publiques

    /// <summary>
    /// Affiche le titre
    /// </summary>
    public void SetTitre(DateTime date)
    {
        Title.SetText(Localisation.GetStringFromResources("SIMULATION_JOUR").Replace("#date", date.ToString("d",Localisation.CurrentCulture)));
        _dateDuJour = date;

        // Only day and month are compared, so the end-of-season hint shows every year on that
        // date.
        if (date.Day == Partie_CONSTANTES.DATE_FIN_SAISON.Day && date.Month == Partie_CONSTANTES.DATE_FIN_SAISON.Month)
        {
            hints.UpdateHint(Localisation.GetStringFromResources("INFORMATION_SAISON_SUIVANTE"));
        }
        else
        {
            SOccuperDesAstuces();
        }
    }

    private void SOccuperDesAstuces()
    {
        //On affiche les astuces qu'en fonction d'un intervalle prédéfinit pour éviter l'éclair d'affichage
        //Calcul du temps et affichage de l'astuce de façon non surchargée
        if (DateTime.Now.Subtract(_lastAstuceUpdate) > TimeSpan.FromSeconds(6))
        {
            hints.UpdateHint(String.Empty);
            _lastAstuceUpdate = DateTime.Now;
        }
    }

    public void SetTitre(string texte)
    {
        Title.SetText(texte);

        SOccuperDesAstuces();
    }

    public void Button_Click()
    {
        // Only raises the flag; the simulation loop has to read it to stop.
        Partie_Memoire.StopSimulation = true;
    }

    /// <summary>
    /// min and max set the bar range; clearInformations false keeps the existing cards when the
    /// feed restarts.
    /// </summary>
    public void AfficherAvancement(bool espace, bool display_informations, int min = 0, int max = 100, bool displayHints = true, bool displayLoadingAnimation = false, bool clearInformations = true)
    {
        TextblockSpace.SetText(Localisation.GetStringFromResources("SIMULATION_STOP_SHORTCUT").Replace("#shortcut", Keys_Services.GetStringShortcut(Keys_Services.GetShortcutKey(ShortcutType.StopSimulation))));
        GameController.This.HideBackgroundPopup(false);

        transform.parent.gameObject.SetActive(true);

        Avancement.Minimum = min;
        Avancement.Maximum = max;
        Avancement.Value = min;
        Avancement.gameObject.SetActive(true);

        if (espace)
        {
            TextblockSpace.gameObject.SetActive(true);
            ButtonStopSimulation.gameObject.SetActive(true);
        }
        else
        {
            TextblockSpace.gameObject.SetActive(false);
            ButtonStopSimulation.gameObject.SetActive(false);
        }
        if (displayHints)
        {
            hints.gameObject.SetActive(true);
            SOccuperDesAstuces();
        }
        else
        {
            hints.gameObject.SetActive(false);
        }
        if (displayLoadingAnimation)
        {
            // The loading animation replaces the bar; this overrides the activation done a few
            // lines above.
            Avancement.gameObject.SetActive(false);
            loadingAnimation.gameObject.SetActive(true);
        }
        else
        {
            Avancement.gameObject.SetActive(true);
            loadingAnimation.gameObject.SetActive(false);
        }
        if (display_informations)
        {
            // Must be set before AfficherInformation, which ends immediately when the flag is
            // false.
            refreshInformations = true;
            if (clearInformations)
            {
                GameController.This.Prefabs.ClearChildren(ContentInformations);
            }
            AfficherInformation();
        }
        else
        {
            GameController.This.Prefabs.ClearChildren(ContentInformations);
        }
    }

    public void AfficherAvancementAnimation(string titre, string text)
    {
        GameController.This.HideBackgroundPopup(false);

        transform.parent.gameObject.SetActive(true);

        Avancement.gameObject.SetActive(false);
        TextblockSpace.gameObject.SetActive(false);
        ButtonStopSimulation.gameObject.SetActive(false);
        Title.SetText(titre);
        hints.UpdateHint(text);
    }

    /// <summary>
    /// Affiche les informations si des informations sont à afficher
    /// </summary>
    private async void AfficherInformation()
    {
        try
        {
            if (refreshInformations)
            {
                _isRefreshOver         = false;
                // Awaits the controller's delay between passes so the loop yields to the frame
                // instead of blocking.
                await GameController.This.TimeBeforeRefreshSimulation;
                // A new card is added at most every 800 ms.
                if (DateTime.Now - _dateDernierAjoutInformation >= TimeSpan.FromMilliseconds(800))
                {
                    //Suppression des messages ajoutés au même emplacement il y a longtemps
                    int              nbfils     = ContentInformations.transform.childCount;
                    RectTransform    contenu    = (RectTransform)ContentInformations.transform;
                    VerticalLayoutGroup contenant = ContentInformations.GetComponent<VerticalLayoutGroup>();
                    if (nbfils > 0)
                    {
                        // Average card height, taken from the layout's preferred height divided by
                        // the card count.
                        float heightparfils = contenant.preferredHeight / nbfils;
                        // When the free space is smaller than one more card plus spacing, the
                        // oldest card at the bottom is returned to the pool.
                        if (contenu.rect.height - contenant.preferredHeight < heightparfils + contenant.spacing)
                        {
                            GameController.This.Prefabs.DestroyPooledObject(ContentInformations.transform.GetChild(nbfils - 1).gameObject);
                        }
                    }
                    SimulationInformation information = SimulationInformations_SVC.RechercherInformationAAfficher();
                    if (information != null)
                    {
                        SimulationInformations_SVC.ChercherLeTexteAssocie(information);
                        GameObject preview = InformationSimulationAffichage.CreerInformationAAfficher(information);
                        // preview is null when card creation failed, which throws here and ends
                        // the loop through the catch.
                        preview.SetActive(true);
                        preview.transform.SetParent(ContentInformations.transform, false);
                        // Newest cards go on top, so the oldest is always the last child.
                        preview.transform.SetAsFirstSibling();
                        _dateDernierAjoutInformation = DateTime.Now;
                    }
                    else
                    {
                        //on peut même ajouter des statistiques particulières
                        if (DateTime.Now - _dateDernierCalculStat >= TimeSpan.FromSeconds(5) && DateTime.Now - _dateDernierAjoutInformation >= TimeSpan.FromSeconds(5))
                        {
                            information = SimulationInformations_SVC.ChercherUneStatistiqueAAfficher();
                            if (information != null)
                            {
                                SimulationInformations_SVC.ChercherLeTexteAssocie(information);
                                GameObject preview = InformationSimulationAffichage.CreerInformationAAfficher(information);
                                // Unlike the event branch, this card is not activated here.
                                preview.transform.SetParent(ContentInformations.transform, false);
                                preview.transform.SetAsFirstSibling();
                                _dateDernierAjoutInformation = DateTime.Now;
                                _dateDernierCalculStat = DateTime.Now;
                            }
                        }
                    }
                }
                // Restarts the loop; it runs until refreshInformations is cleared, and an
                // exception ends it for good.
                AfficherInformation();
            }
            else
            {
                // Marks that the loop has ended after the flag was cleared.
                _isRefreshOver = true;
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod("AfficherInformation")}");
        }
    }

    internal void UpdatePourcentage(int p)
    {
        switch (p)
        {
            // 101 and 102 are special codes: 101 shows the autosave title, 102 shows the current
            // date again.
            case 101:
                SetTitre(Localisation.GetStringFromResources("OPTION_AUTOSAVE_ENCOURS"));
                break;
            case 102:
                SetTitre(Partie_Memoire.DateActuelle);
                break;
            default:
                // Percentage scaled to the bar range, e.g. 50 with a maximum of 365 gives 182.5;
                // values above 100 are capped at the maximum.
                float newvalue = Avancement.Maximum * p / 100f;
                if (newvalue > Avancement.Maximum)
                {
                    newvalue = Avancement.Maximum;
                }
                Avancement.Value = newvalue;
                break;
        }
    }

    public void AvancementPlus1(int avancement = 1)
    {
        // Passing the maximum wraps the bar back to zero before the increment, e.g. 99 + 2 with
        // maximum 100 gives 2.
        if (Avancement.Value + avancement > Avancement.Maximum)
        {
            Avancement.Value = 0;
        }
        Avancement.Value += avancement;
    }

    public void CacherAvancement(bool hidebackground = true)
    {
        if (hidebackground)
        {
            GameController.This.HideBackgroundPopup(true);
        }

        transform.parent.gameObject.SetActive(false);
        // Stops the feed loop on its next pass.
        refreshInformations = false;
    }

    public void ArreterRafraichissement()
    {
        refreshInformations = false;
    }

    public void DebuterRafraichissement()
    {
        refreshInformations = true;
    }

    public void InitialiseAvancement(int min, int max)
    {
        Avancement.Minimum = min;
        Avancement.Maximum = max;
        Avancement.Value = min;
        Avancement.gameObject.SetActive(true);
    }

    #endregion Méthodes Publiques


}
