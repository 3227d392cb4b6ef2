/*
 * Fills the player-details panel about the player's interests: what the scouting report reveals, a
 * gauge of the player's interest in the user's team, and up to five interested teams as
 * hyperlinks. Init only stores the player, and Remplir (also reached through RemplirBack) reads
 * it, so Init must run first. Remplir calls RemplirInteretPourNotreEquipe, which turns a pending
 * or default contract into the gauge value. Both fill methods log any exception through Monitoring
 * and swallow it, so a failure leaves the panel partly filled. The other IPageBPM members return
 * fixed values: an empty state, and true for both display checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LibCONSTANTES;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Scouting;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Scouting;
using LibTRANSVERSE.Helper;
using LibSVC.Messageries;
using LibSVC.Devises;
using LibSVC.Matchs;

public class InterestPlayerController : MonoBehaviour, IPageBPM
{
    public ExtendedTextController textblock_scouting;

    public ExtendedTextController titre_interets_du_joueur;

    public ExtendedImageController image_interet_argent;
    public ExtendedImageController image_interet_renommee;
    public ExtendedImageController image_interet_ville;

    public ExtendedTextController titre_interet_argent;
    public ExtendedTextController titre_interet_renommee;
    public ExtendedTextController titre_interet_ville;

    public ExtendedButton bulle_aide_argent;
    public ExtendedButton bulle_aide_renommee;
    public ExtendedButton bulle_aide_ville;

    public ExtendedTextController titre_equipes_interessees;
    public ExtendedTextController valeur_equipes_interessees;

    public PercentageChartController radial_gauge_chart_equipe;

    public GameObject separation_rectangle_horizontale_blanche;

    public ExtendedTextController titre_interet_equipe;

    public ExtendedTextController titre_explications_interet_equipe;

    /// <summary>
    /// Set by Init and read by every fill method. If Init has not run, Remplir throws and the
    /// exception goes to its catch, where it is logged.
    /// </summary>
    private Joueur _joueur;

    public void Init(Joueur joueur)
    {
        this._joueur = joueur;
        return;
    }

    public void Remplir()
    {
        try
        {
            // A suffix appended to each resource key so that the gendered variant of each text is
            // picked.
            string femme = Design_SVC.RechercherStringSexe(this._joueur.EtatCivil.Sexe);

            this.titre_interets_du_joueur.Text = Localisation.GetStringFromResources("JOUEUR_DETAILS_INTERETS_NOTRE_EQUIPE" + femme);
            this.textblock_scouting.Text = Localisation.GetStringFromResources("SCOUTING_INTERETS" + femme);

            // The value 255 marks an absent interest. The second counter holds how many interests
            // the player really has, and the first holds how many the scouting report shows.
            // Comparing the two at the end decides whether the scouting hint is shown.
            int nombre_interets_centre = 0;
            int nombre_interets_total = 0;

            // Example: money 3, fame 255 and city 4 give a total of 2.
            if (this._joueur.Mental.InteretPourArgent != 255)
                nombre_interets_total = nombre_interets_total + 1;

            if (this._joueur.Mental.InteretPourRenommeeEquipe != 255)
                nombre_interets_total = nombre_interets_total + 1;

            if (this._joueur.Mental.InteretPourVille != 255)
                nombre_interets_total = nombre_interets_total + 1;

            this.RemplirInteretPourNotreEquipe();

            RapportScouting rapport = Scouting_SVC.RechercherLeRapportDunJoueur(this._joueur.EtatCivil.IdJoueur);

            // With a report, the money row and its help bubble are always hidden. Because money
            // never adds to the shown count, a player with a money interest always ends with fewer
            // shown than total, so the scouting hint appears.
            if (rapport != null)
            {
                this.image_interet_argent.gameObject.SetActive(false);
                this.titre_interet_argent.gameObject.SetActive(false);
                this.bulle_aide_argent.gameObject.SetActive(false);

                this.bulle_aide_renommee.Tooltip = Localisation.GetStringFromResources("JOUEUR_INTERET_RENOMMEE_EXPLICATIONS" + femme);
                this.bulle_aide_ville.Tooltip = Localisation.GetStringFromResources("JOUEUR_INTERET_VILLE_EXPLICATIONS" + femme);

                if (rapport.InteretRenomee != 255)
                {
                    this.titre_interet_renommee.Text = Localisation.GetStringFromResources("JOUEUR_DETAILS_CENTRE_INTERETS_RENOMMEE") + Localisation.GetColon();
                    // A rating from 0 to 5 becomes a percentage for the star sprite: 3 * 100 / 5 =
                    // 60.
                    this.image_interet_renommee.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(rapport.InteretRenomee * 100d / 5d).texture);

                    this.image_interet_renommee.gameObject.SetActive(true);
                    this.titre_interet_renommee.gameObject.SetActive(true);

                    nombre_interets_centre = nombre_interets_centre + 1;
                }
                else
                {
                    this.image_interet_renommee.gameObject.SetActive(false);
                    this.titre_interet_renommee.gameObject.SetActive(false);
                    this.bulle_aide_renommee.gameObject.SetActive(false);
                }

                if (rapport.InteretVille != 255)
                {
                    this.titre_interet_ville.Text = Localisation.GetStringFromResources("JOUEUR_DETAILS_CENTRE_INTERETS_PROXIMITE") + Localisation.GetColon();
                    this.image_interet_ville.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(rapport.InteretVille * 100d / 5d).texture);

                    this.image_interet_ville.gameObject.SetActive(true);
                    this.titre_interet_ville.gameObject.SetActive(true);

                    nombre_interets_centre = nombre_interets_centre + 1;
                }
                else
                {
                    this.image_interet_ville.gameObject.SetActive(false);
                    this.titre_interet_ville.gameObject.SetActive(false);
                    this.bulle_aide_ville.gameObject.SetActive(false);
                }
            }
            else
            {
                // Without a report, all three rows and bubbles are hidden and the shown count
                // stays at 0, so the hint appears whenever the player has at least one interest.
                this.image_interet_argent.gameObject.SetActive(false);
                this.titre_interet_argent.gameObject.SetActive(false);

                this.image_interet_ville.gameObject.SetActive(false);
                this.titre_interet_ville.gameObject.SetActive(false);

                this.image_interet_renommee.gameObject.SetActive(false);
                this.titre_interet_renommee.gameObject.SetActive(false);

                this.bulle_aide_ville.gameObject.SetActive(false);
                this.bulle_aide_renommee.gameObject.SetActive(false);
                this.bulle_aide_argent.gameObject.SetActive(false);
            }

            // Interested teams are sorted by the Renomee of the team found for each IdEquipe,
            // highest first, and the top five are kept. An empty result leaves the title and value
            // fields untouched.
            List<LibMETIER.Joueurs.JoueurInteret> json = Interets_Equipes_SVC.RechercherLesEquipesInteresseesParCeJoueur(this._joueur).OrderByDescending(u => Equipes_SVC.RechercherEquipeParId(u.IdEquipe).Renomee).Take(5).ToList();

            if (json.Count > 0)
            {
                this.titre_equipes_interessees.Text = Localisation.GetStringFromResources("JOUEUR_DETAILS_INTERETS_EQUIPES_TITRE" + femme) + Localisation.GetColon();

                // Placeholders count down from "#t999". Each one is registered with its team id
                // through AjouterUneEquipe, and they are joined with ", ". For three teams the
                // text is "#t999, #t998, #t997", and GetXamlHyperlink receives it with the list.
                int compt = 999;
                string indice = string.Empty;
                List<AffichageDesHyperlinks> list_hyperlinks = new List<AffichageDesHyperlinks>();


                for (int i = 0; i < json.Count; i++)
                {
                    if (i > 0)
                        indice = indice + ", ";


                    string nom_variable = "#t" + compt;
                    compt--;

                    AffichageDesHyperlinks.AjouterUneEquipe(nom_variable, json[i].IdEquipe, ref list_hyperlinks);

                    indice = indice + nom_variable;
                }

                this.valeur_equipes_interessees.GetXamlHyperlink(indice, list_hyperlinks);
            }

            // The hint is shown when the report leaves at least one interest unrevealed. Otherwise
            // the hint and the white separator are hidden, and this method never reactivates the
            // separator.
            if (nombre_interets_centre < nombre_interets_total)
                this.textblock_scouting.gameObject.SetActive(true);
            else
            {
                this.textblock_scouting.gameObject.SetActive(false);
                this.separation_rectangle_horizontale_blanche.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

        return;
    }

    /// <summary>
    /// The saved state is ignored: the panel is rebuilt from the stored player, which is why
    /// GetState can return an empty state.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        this.Remplir();
        return;
    }

    public StateUserControl GetState()
    {
        return new StateUserControl();
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// The layout does not depend on resolution, so there is nothing to resize.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        return;
    }

    /// <summary>
    /// Builds a title that links to the user's team through the single placeholder "#t1", then sets
    /// the gauge from the interest computed by ContratChoix.
    /// </summary>
    private void RemplirInteretPourNotreEquipe()
    {
        try
        {
            string femme = Design_SVC.RechercherStringSexe(this._joueur.EtatCivil.Sexe);

            string indice = Localisation.GetStringFromResources("JOUEUR_INTERET_EQUIPE" + femme) + Localisation.GetColon();

            List<AffichageDesHyperlinks> json = new List<AffichageDesHyperlinks>();

            AffichageDesHyperlinks.AjouterUneEquipe("#t1", Partie_Memoire.Equipe_id, ref json);

            this.titre_interet_equipe.GetXamlHyperlink(indice, json);

            this.titre_explications_interet_equipe.Text = Localisation.GetStringFromResources("JOUEUR_INTERET_EQUIPE_EXPLICATIONS" + femme);

            // Uses the pending contract between this player and the user's team. If there is none,
            // it builds a ContratJoueurEspoir with fixed arguments so the gauge still gets a
            // value.
            ContratJoueur contrat = Contrats_SVC.rechercherContratsPendingsJoueurEquipe(this._joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id);

            if (contrat == null)
                contrat = new ContratJoueurEspoir(this._joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id, 0, Partie_Memoire.DateActuelle, 0, 7, 6, 0, 2, Partie_Memoire.DateActuelle);

            LibSVC.Contrats.ContratChoix.ContratChoix contratChoix = LibSVC.Contrats.ContratChoix.ContratChoix.RetournerUneInstanceDeContratChoix(contrat);

            // InteretGlobal is used as a percentage for the gauge, and it is divided by 100 to
            // pick the colour: 75 gives a fraction of 0.75.
            this.radial_gauge_chart_equipe.SetPercentage(Convert.ToSingle(contratChoix.InteretGlobal), Couleurs.RechercherCouleurDepuisPourcentage(Convert.ToSingle(contratChoix.InteretGlobal / 100d)));
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

        return;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
