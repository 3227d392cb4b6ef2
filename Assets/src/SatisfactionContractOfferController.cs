/*
 * Shows a player's interest in a proposed contract and in the offering team as two colored
 * percentage gauges, with explanatory texts under them. Awake fills the fixed titles and clears
 * the explanations. RefreshValeurs is then called with the proposed contract, or with null to hide
 * the gauges. The last values shown are cached in fields so that a gauge is redrawn only when its
 * value changes.
 */
using System;
using UnityEngine;
using LibLOCA;

using LibTRANSVERSE.Helper;
using LibSVC;
using UnityEngine.UI;
using LibMETIER;
using LibMETIER.Joueurs;
using LibMEMOIRE.Partie;
using LibTRANSVERSE;
using LibSVC.Joueurs;
using LibSVC.Equipes;
using LibSVC.Statistiques;
using LibSVC.Devises;
using LibSVC.Design;
using LibSVC.Tactiques;
using LibMETIER.Evenements;
using LibSVC.Contrats.ContratChoix;
using LibMETIER.Contrats;

public class SatisfactionContractOfferController : MonoBehaviour
{
    //ATTRIBUTS
    #region ATTRIBUTS
    //editor
    public ExtendedTextController textblock_titre_contrat;
    public ExtendedTextController textblock_titre_equipe;
    public ExtendedTextController textblock_informations_satisfaction_equipe;
    public ExtendedTextController textblock_informations_satisfaction_temporel;

    public PercentageChartController radial_gauge_chart_contrat;
    public PercentageChartController radial_gauge_chart_equipe;

    //prive
    private double _lastValueEquipe = 0.1;
    /// <summary>
    /// Both caches start at 0.1 rather than 0, so the first refresh differs from the cache and
    /// draws the gauge even when the clamped interest is 0.
    /// </summary>
    private double _lasteValueContrat = 0.1;
    #endregion
    //CONSTRUCTEURS

    //ACCESSEURS

    //METHODES PRIVEES
    #region Method
    private void Awake()
    {
        
        textblock_titre_contrat.Text = LibLOCA.Localisation.GetStringFromResources("CONTRAT_INTERET_OFFRE") + LibLOCA.Localisation.GetColon();
        textblock_titre_equipe.Text = LibLOCA.Localisation.GetStringFromResources("CONTRAT_INTERET_EQUIPE") + LibLOCA.Localisation.GetColon();
        // The explanation texts stay empty until a non-null contract is refreshed, because their
        // resource keys depend on the player's sex.
        textblock_informations_satisfaction_equipe.Text = string.Empty;
        textblock_informations_satisfaction_temporel.Text = string.Empty;
        
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
    #endregion

    //METHODES PUBLIQUES
    #region Method
    public void RefreshValeurs(ContratJoueur contrat_propose) {
        try {
            if (contrat_propose != null) {
                ContratChoix choix = ContratChoix.RetournerUneInstanceDeContratChoix(contrat_propose);
                // Negative interest values are clamped to 0. The values are treated as
                // percentages, so the color lookup receives them divided by 100; for example, 75
                // becomes 0.75.
                double valeur_interet_contrat =
                    choix.InteretPourLeContrat > 0 ? choix.InteretPourLeContrat : 0;
                double valeur_interet_equipe = choix.InteretPourEquipe > 0 ? choix.InteretPourEquipe : 0;
                Color color_contrat =
                    LibTRANSVERSE.Helper.Couleurs.RechercherCouleurDepuisPourcentage(
                        valeur_interet_contrat / 100);
                Color color_equipe =
                    LibTRANSVERSE.Helper.Couleurs.RechercherCouleurDepuisPourcentage(
                        valeur_interet_equipe / 100);

                // The gauges are shown again here because a null contract in an earlier call hides
                // them.
                radial_gauge_chart_equipe.gameObject.SetActive(true);
                radial_gauge_chart_contrat.gameObject.SetActive(true);
                
                // Comparing against the cached value skips repeated SetPercentage calls. For
                // example, refreshing twice with an interest of 40 redraws the gauge only on the
                // first call.
                if (_lastValueEquipe != valeur_interet_equipe)
                    radial_gauge_chart_equipe.SetPercentage(Convert.ToSingle(valeur_interet_equipe), color_equipe, false, true, true);
                if (_lasteValueContrat != valeur_interet_contrat)
                    radial_gauge_chart_contrat.SetPercentage(Convert.ToSingle(valeur_interet_contrat), color_contrat, false, true, true);

                _lastValueEquipe = valeur_interet_equipe;
                _lasteValueContrat = valeur_interet_contrat;

                // The player's sex is turned into a string suffix, which is appended to the
                // resource keys to select the matching variant of each explanation text.
                Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(contrat_propose.Id_joueur);
                string genre = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                textblock_informations_satisfaction_equipe.Text = Localisation.GetStringFromResources("JOUEUR_INTERET_EQUIPE_EXPLICATIONS_PRO" + genre);
                textblock_informations_satisfaction_temporel.Text = Localisation.GetStringFromResources("JOUEUR_INTERET_EXPLICATIONS_TEMPOREL" + genre);
            }
            else {
                radial_gauge_chart_equipe.gameObject.SetActive(false);
                radial_gauge_chart_contrat.gameObject.SetActive(false);   
            }

            
        }
        catch (Exception ex) {
            // Any exception is logged and swallowed, so whatever was set before the failure keeps
            // its new value.
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RefreshValeurs"));
        }
    }
    public void SetSizeCharts(double height_charts) {

    }
    #endregion
}
