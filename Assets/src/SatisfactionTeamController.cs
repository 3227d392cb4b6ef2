/*
 * Fills a team page showing board and supporter satisfaction gauges and a grid of the team's
 * objectives per competition. Init only stores the team id; Remplir, also reached through the
 * IPageBPM members RemplirBack and the hire popup's refresh, does the work. Remplir sets the
 * titles, loads the team, rebuilds the objectives grid through RemplirEquipeNationale and then
 * sets both gauges from the team's Satisfaction. Each objective row is built from three pooled UI
 * objects placed in columns 0 to 2 of grid_objectifs. A team id of zero or less hides the whole
 * page content.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Scripts.UIElements;

using LibMETIER.Equipes;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Objectifs;
using LibMETIER.IHM;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;

using LibLOCA;

using LibSVC.Equipes;
using LibSVC.Competitions;
using LibSVC.Objectifs;

using LibTRANSVERSE.Helper;

using System.Collections.Generic;
using System;
using LibMETIER.Equipes.Clubs;

public class SatisfactionTeamController : MonoBehaviour, IPageBPM
{
    /// <summary>
    /// Set by Init. A value of zero or less means there is no team to show.
    /// </summary>
    int _idEquipe;

    /// <summary>
    /// Reassigned on every Remplir with an id above zero.
    /// </summary>
    Satisfaction satisfaction;

    public ExtendedTextController textBlock_satisfaction_dirigeants;
    public ExtendedTextController titre_satisfactions;
    public ExtendedTextController textBlock_satisfaction_supporters;
    public ExtendedTextController titre_objectifs;
    public PercentageChartController radial_gauge_dirigeants;
    public PercentageChartController radial_gauge_supporters;

    public ExtendedGrid grid_objectifs;
    public GameObject separation_objectifs;

    public GameObject GridPrincipale;

    /// <summary>
    /// Only stores the id. The page stays empty until Remplir or RemplirBack is called.
    /// </summary>
    public void Init(int id_equipe)
    {
        _idEquipe = id_equipe;
    }

    public void Remplir()
    {
        try
        {
            // Titles and labels are set on every call, before the team check, so they are present
            // even when the content is hidden.
            titre_satisfactions.Text = Localisation.GetStringFromResources("EQUIPE_CONFIANCE");
            titre_objectifs.Text = Localisation.GetStringFromResources("OBJECTIFS");

            this.textBlock_satisfaction_supporters.Text = Localisation.GetStringFromResources("SATISFACTION_TITRE_SUPPORTERS") + Localisation.GetColon();
            this.textBlock_satisfaction_dirigeants.Text = Localisation.GetStringFromResources("SATISFACTION_TITRE_DIRIGEANTS") + Localisation.GetColon();

            // Only a positive id is looked up. Otherwise the main grid is hidden in the else
            // branch.
            if (_idEquipe > 0)
            {
                // Récupère l'équipe depuis son id
                Equipe e = Equipes_SVC.RechercherEquipeParId(_idEquipe);

                // Club
                if (e is EquipeClub)
                {
                    // Remplir boîte objectifs
                    RemplirEquipeNationale(e as EquipeClub);
                }
                // Equipe nationale
                else if (e is EquipeNationale)
                {
                    // Remplir boîte objectifs
                    RemplirEquipeNationale(e as EquipeNationale);
                }

                // Récupère la satisfaction de l'équipe
                satisfaction = Satisfaction_SVC.RechercherSatisfactionDUneEquipe(e.IdEquipe);

                // The gauge takes the raw percentage, while the colour lookup takes a fraction. A
                // satisfaction of 75 gives 0.75 to RechercherCouleurDepuisPourcentage.
                radial_gauge_dirigeants.SetPercentage(
                    satisfaction.Satisfaction_dirigeant,
                    Couleurs.RechercherCouleurDepuisPourcentage(satisfaction.Satisfaction_dirigeant / 100d),
                    false,
                    true,
                    true
                );

                radial_gauge_supporters.SetPercentage(
                    satisfaction.Satisfaction_supporter,
                    Couleurs.RechercherCouleurDepuisPourcentage(satisfaction.Satisfaction_supporter / 100d),
                    false,
                    true,
                    true
                );
            }
            else
            {
                // Hides the whole page content when there is no team.
                GridPrincipale.gameObject.SetActive(false);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #region IPageBPM

    /// <summary>
    /// The passed state is ignored; the page is rebuilt from _idEquipe alone.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        Remplir();
    }

    public StateUserControl GetState()
    {
        // Returns null because the page keeps no state beyond _idEquipe for RemplirBack to
        // restore.
        return null;
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    #endregion

    #region Objectifs

    /// <summary>
    /// Takes any Equipe, so the club branch and the national team branch in Remplir fill the
    /// objectives the same way. It builds one grid row per objective.
    /// </summary>
    private void RemplirEquipeNationale(Equipe equipe)
    {
        try
        {
            // Clears the old cells and row definitions first, so refilling the page does not stack
            // rows.
            NettoyerGridObjectifs();

            List<Objectif> objectifs = Objectifs_SVC.RechercheTousLesObjectifsByEquipe(equipe.IdEquipe);

            for (int i = 0; i < objectifs.Count; i++)
            {
                // The new row's index is used for all three cells of this objective.
                int rgR = AjouterLigneObjectif();

                // The competition is fetched once and used for the logo, the name link and the
                // team's situation text.
                Competition c = Competitions_SVC.RechercherCompetitionParId(objectifs[i].IdCompetition);

                // Pooled image sized to HauteurMaxLogos in both width and height, so the logo fits
                // a square box.
                GameObject competition_image = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage);
                ExtendedImageController competition_image_controller = competition_image.GetComponent<ExtendedImageController>();

                competition_image_controller.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                competition_image_controller.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                competition_image_controller.SetupCompetition(c);

                GridElement competition_image_ge = competition_image.GetComponent<GridElement>();
                // Column 0 holds the competition logo.
                competition_image_ge.column = 0;
                competition_image_ge.row = rgR;
                competition_image_ge.margin = MarginTypes.MarginTextVertical;

                competition_image.transform.SetParent(grid_objectifs.transform);

                RectTransform competition_image_rt = competition_image.transform as RectTransform;
                // Anchor and pivot at the left middle, so the cell is left-aligned and vertically
                // centred. The same setup is used for the other two cells.
                competition_image_rt.anchorMin = new Vector2(0f, 0.5f);
                competition_image_rt.anchorMax = new Vector2(0f, 0.5f);
                competition_image_rt.pivot = new Vector2(0f, 0.5f);
                competition_image_rt.anchoredPosition = new Vector2(0, 0);

                GameObject competition_name = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText);
                List<AffichageDesHyperlinks> listLinksNats = new List<AffichageDesHyperlinks>();                

                // Registers a link to the competition under the "#link" token in listLinksNats.
                AffichageDesHyperlinks.AjouterUneCompetition("#link", c, ref listLinksNats, false, false);

                ExtendedTextController competition_name_controller = competition_name.GetComponent<ExtendedTextController>();
                // The text "#link" followed by the colon is rendered with the token turned into
                // the competition link.
                competition_name_controller.GetXamlHyperlink(
                    "#link" + Localisation.GetColon(),
                    listLinksNats
                );

                GridElement competition_name_ge = competition_name.GetComponent<GridElement>();
                // Column 1 holds the competition name link.
                competition_name_ge.column = 1;
                competition_name_ge.row = rgR;
                competition_name_ge.margin = MarginTypes.MarginEcartControls;

                competition_name.transform.SetParent(grid_objectifs.transform);

                RectTransform competition_name_rt = competition_name_controller.transform as RectTransform;
                competition_name_rt.anchorMin = new Vector2(0f, 0.5f);
                competition_name_rt.anchorMax = new Vector2(0f, 0.5f);
                competition_name_rt.pivot = new Vector2(0f, 0.5f);
                competition_name_rt.anchoredPosition = new Vector2(0, 0);

                // Third cell: the team's situation in the competition, followed by the objective.
                GameObject textComplementaire = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText);
                ExtendedTextController textComplementaireController = textComplementaire.GetComponent<ExtendedTextController>();

                RectTransform textComplementaireRt = textComplementaire.transform as RectTransform;
                textComplementaireRt.anchorMin = new Vector2(0f, 0.5f);
                textComplementaireRt.anchorMax = new Vector2(0f, 0.5f);
                textComplementaireRt.pivot = new Vector2(0f, 0.5f);
                textComplementaireRt.anchoredPosition = new Vector2(0, 0);

                GridElement textComplementaireGE = textComplementaire.GetComponent<GridElement>();
                textComplementaireGE.margin = MarginTypes.MarginLeftControls;

                string txtComplementaire = string.Empty;
                List<AffichageDesHyperlinks> listLinksComplementaire = new List<AffichageDesHyperlinks>();

                // When a situation is found, its Item2 text starts the cell. Otherwise the cell
                // starts empty.
                TupleSituationTeamInCompetition tssc = Equipes_SVC.RechercherLaSituationDUneEquipeDansLaCompetition(equipe, c, true);

                if (tssc != null)
                {
                    txtComplementaire = tssc.Item2;
                }

                string nameObjective = Objectifs_SVC.RechercherLeNomDeLObjectif(objectifs[i].Objectif_coach, objectifs[i]);

                // The bracketed part is added only for a non-empty objective name. With situation
                // "S", objective "N" and Note_satisfaction not equal to 0xFF, the result is "S ("
                // + label + colon + "N)".
                if (nameObjective.Length > 0)
                {
                    txtComplementaire += " (" + Localisation.GetStringFromResources("REUNION_OBJECTIF") + Localisation.GetColon() + nameObjective;

                    // Only when Note_satisfaction equals 0xFF is a second "#link" added. It points
                    // to afficher_modifier_objectif and is passed the objective.
                    if (objectifs[i].Note_satisfaction == 0xFF)
                    {
                        txtComplementaire += ", " + "#link";

                        listLinksComplementaire.Add(
                            new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("REUNION_OBJECTIF_EVOLUER"), GameController.This.afficher_modifier_objectif, objectifs[i])
                        );
                    }

                    txtComplementaire += ")";
                }

                textComplementaireController.GetXamlHyperlink(txtComplementaire, listLinksComplementaire);

                // Column 2; the row and column are set only after the text is built.
                textComplementaireGE.column = 2;
                textComplementaireGE.row = rgR;

                textComplementaire.transform.SetParent(grid_objectifs.transform);
            }

            // With no objectives, the grid, its separator and its title are all hidden.
            if (objectifs.Count == 0)
            {
                grid_objectifs.gameObject.SetActive(false);
                separation_objectifs.gameObject.SetActive(false);
                titre_objectifs.gameObject.SetActive(false);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void NettoyerGridObjectifs()
    {
        // Destroys every child cell of the objectives grid; Unity carries out Destroy at the end
        // of the frame.
        foreach (Transform child in grid_objectifs.transform)
        {
            Destroy(child.gameObject);
        }

        // Clearing the row definitions restarts the indexes from AjouterLigneObjectif at 0.
        grid_objectifs.Rows.Clear();
    }

    private int AjouterLigneObjectif()
    {
        // Each objective row is auto-sized.
        grid_objectifs.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));

        // Returns the new row's index: 0 after a clear, then 1, 2 and so on.
        return grid_objectifs.Rows.Count - 1;
    }

    #endregion

    #region Not Implemented

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    private void GridPrincipale_Loaded(RectTransform transform, object controller, object tag)
    {

    }

    #endregion

    public void SetSizeCharts(double height_charts)
    {
        
    }

    #region IPageBPM implementation

    /// <summary>
    /// This page never blocks its removal from the central grid.
    /// </summary>
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    #endregion
}
