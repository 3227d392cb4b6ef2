/*
 * Fills a scouting report panel for one player. Labels are set from localized resources, and the
 * player's scouting report is looked up by player id and wrapped in an ObserverListe. Each of five
 * rated attributes is then either shown as a star image or hidden together with its label. When no
 * report exists, a default ObserverListe is used and a no-report text is picked with a key suffix
 * that depends on the player's sex. Init is the entry point, and any exception raised while
 * filling is logged through Monitoring instead of being thrown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LibSVC;
using LibSVC.Design;
using LibSVC.Scouting;
using LibLOCA;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

public class ContractReportScoutController : MonoBehaviour
{
    public ExtendedTextController textBlock2;
    public ExtendedTextController textBlock_potentiel;
    public ExtendedTextController textBlock_blessure;
    public ExtendedTextController textBlock_niveau;
    public ExtendedTextController textBlock_salaire;
    public ExtendedTextController textBlock_interet_ville;
    public ExtendedTextController textBlock_interet_renommee;
    public ExtendedTextController textBlock_aucun;

    public ExtendedImageController image_potential;
    public ExtendedImageController image_injuries;
    public ExtendedImageController image_level;
    public ExtendedImageController image_interest_city;
    public ExtendedImageController image_interest_renown;

    /// <summary>
    /// Holds the ObserverListe built by the last Remplir call. It is replaced on every Init and
    /// read back through the ObserverListe property.
    /// </summary>
    private ObserverListe observerListe;

    #region Propriétés

    public ObserverListe ObserverListe
    {
        get
        {
            return observerListe;
        }

        set
        {
            observerListe = value;
        }
    }
    #endregion
    #region Méthodes

    /// <summary>
    /// May be called again with another player, which rebuilds every text, image and visibility on
    /// the panel.
    /// </summary>
    public void Init(Joueur _joueur)
    {
        Remplir(_joueur);
    }
    private void Remplir(Joueur joueur)
    {
        try
        {
            // The returned string is appended to the RAPPORT_AUCUN key, so the no-report message
            // is chosen per sex.
            string sexePrefix = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
            textBlock2.Text = Localisation.GetStringFromResources("RAPPORT_OBSERVATION");
            textBlock_potentiel.Text = Localisation.GetStringFromResources("RAPPORT_I_0");
            textBlock_blessure.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_FREQUENCE");
            textBlock_niveau.Text = Localisation.GetStringFromResources("LISTE_NIVEAU");
            textBlock_salaire.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_SALAIRE");
            textBlock_interet_ville.Text = Localisation.GetStringFromResources("LISTE_INTERET_VILLE");
            textBlock_interet_renommee.Text = Localisation.GetStringFromResources("LISTE_INTERET_RENOMMEE");

            LibMETIER.Scouting.RapportScouting rapportJoueur = Scouting_SVC.RechercherLeRapportDunJoueur(joueur.EtatCivil.IdJoueur);
            // A default instance is created before the lookup result is checked, so the Show
            // checks below always have an object to read, even when no report is found.
            observerListe = new ObserverListe();
            if (rapportJoueur!=null)
            {
                
                observerListe = new ObserverListe(joueur, rapportJoueur, rapportJoueur.Potentiel, rapportJoueur.FrequenceBlessure, rapportJoueur.Salaire, rapportJoueur.InteretVille, rapportJoueur.InteretArgent, rapportJoueur.InteretRenomee, rapportJoueur.NiveauJoueur, rapportJoueur.Id);
                
            }
            else
            {
                // textBlock_aucun is only written on this path. When a report exists, its text is
                // left unchanged.
                textBlock_aucun.Text = Localisation.GetStringFromResources("RAPPORT_AUCUN" + sexePrefix);

            }
            
            // Each of the five blocks follows the same pattern. When the Show flag is set, the
            // image is activated and given a star sprite chosen from the percentage value.
            // Otherwise the image and its matching label are both deactivated.
            if (observerListe.ShowInteretVille)
            {
                image_interest_city.gameObject.SetActive(true);
                image_interest_city.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage( observerListe.InteretVille).texture);
            }
            else
            {
                image_interest_city.gameObject.SetActive(false);
                textBlock_interet_ville.gameObject.SetActive(false);
            }

            if (observerListe.ShowInteretRenommee)
            {
                image_interest_renown.gameObject.SetActive(true);
                image_interest_renown.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage( observerListe.InteretRenommee).texture);
            }
            else
            {
                image_interest_renown.gameObject.SetActive(false);
                textBlock_interet_renommee.gameObject.SetActive(false);
            }

            if (observerListe.ShowFrequence)
            {

                image_injuries.gameObject.SetActive(true);
                image_injuries.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(observerListe.Frequence).texture);
                // The injury, level and potential images also get a tooltip text from the
                // ObserverListe. The two interest images do not.
                image_injuries.Tooltip = observerListe.TexteFrequenceBlessure;
            }
            else
            {
                image_injuries.gameObject.SetActive(false);
                textBlock_blessure.gameObject.SetActive(false);
            }

            if (observerListe.ShowLevel)
            {
                
                image_level.gameObject.SetActive(true);
                image_level.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(observerListe.Niveau).texture);   
                image_level.Tooltip = observerListe.CommentaireNiveauJoueur;
            }
            else
            {
                image_level.gameObject.SetActive(false);
                textBlock_niveau.gameObject.SetActive(false);
            }

            if (observerListe.ShowPotential)
            {

                image_potential.gameObject.SetActive(true);
                image_potential.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(observerListe.Potentiel).texture);              
                image_potential.Tooltip = observerListe.CommentairePotentielJoueur;
            }
            else
            {
                image_potential.gameObject.SetActive(false);
                textBlock_potentiel.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            // The log context is the runtime type name followed by the method name.
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
        }
    }
    /// <summary>
    /// Empty Unity lifecycle hooks. All filling happens through Init.
    /// </summary>
    private void Start()
    {

    }
    private void Update()
    {

    }
    #endregion
}
