/*
 * Fills a player tooltip: full name, photo, sex icon, one or two flags, position, height, age, a
 * star rating, an injury icon, the current team or free-agent label, and a four-bar chart of
 * attribute averages. SetJoueur drives the whole fill and tells the caller whether there is
 * anything to show. AnimerWidget and SetArrowPosition only change the tooltip's visibility and
 * arrow side.
 */
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMETIER.Joueurs;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using System;
using UnityEngine;

public class PlayerTooltipController
           : MonoBehaviour
{
    public ExtendedTextController textBlock1;

    public ExtendedImageController photo;

    public ExtendedImageController img_sexe;

    public ExtendedImageController pays1;

    public ExtendedImageController pays2;

    public ExtendedImageController pictureBox3;

    public ExtendedImageController valeur;

    public ExtendedImageController logoTeam;

    public ExtendedTextController label_poste;

    public ExtendedTextController label_taille;

    public ExtendedTextController label_naissance;

    public ExtendedTextController label_equipe;

    public BarChartController chartStats;

    public ExtendedGrid ContentGrid;

    private Joueur _joueur;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Returns false when the id is not positive, the player is not found, or his Retraite value is
    /// not 0. It returns true otherwise, even if an exception was caught and logged partway
    /// through, which leaves the tooltip partly filled.
    /// </summary>
    public bool SetJoueur(int id_joueur)
    {
        try
        {
            if (id_joueur > 0 && (this._joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur)) != null && this._joueur.EtatCivil.Retraite == 0)
            {
                this.textBlock1.Text = this._joueur.EtatCivil.NomComplet;

                this.photo.SetupPlayer(this._joueur, true, false);
                this.RemplirGraphique(this._joueur);

                // The sex icon and both flags share this width: the logo height, less 7 when there
                // is a second nationality, so a height of 30 gives a width of 23 with two flags
                // and 30 with one.
                var largeur = GameController.This.StylesResources.HauteurMaxLogos + (this._joueur.EtatCivil.Nationalite_bis > 0 ? -7 : 0);

                this.img_sexe.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                this.img_sexe.WantedWidth = largeur;
                this.img_sexe.SetPath(Joueurs_SVC.RechercherLienSexe(this._joueur.EtatCivil.Sexe));

                this.pays1.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                this.pays1.WantedWidth = largeur;
                this.pays1.SetupFlag(Pays_SVC.RechercherPaysParId(this._joueur.EtatCivil.Nationalite), true);

                if (this._joueur.EtatCivil.Nationalite_bis > 0)
                {
                    this.pays2.gameObject.SetActive(true);
                    this.pays2.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                    this.pays2.WantedWidth = largeur;
                    this.pays2.SetupFlag(Pays_SVC.RechercherPaysParId(this._joueur.EtatCivil.Nationalite_bis), true);
                }
                else
                {
                    this.pays2.gameObject.SetActive(false);
                }

                this.label_poste.Text = Joueurs_SVC.GetPosteString(this._joueur.Aptitudes);
                this.label_taille.Text = Joueurs_SVC.GetTailleString((int)this._joueur.EtatCivil.Taille, true, true);
                this.label_naissance.Text = this._joueur.EtatCivil.Age + " " + Localisation.GetStringFromResources("GENERAL_ANS_SHORT");

                // Item1 is used as a percentage for the star sprite; a negative value hides the
                // rating instead.
                var potentiel = Joueurs_SVC.RechercherLeNiveauDuJoueurParRapportANotreCompetition(this._joueur);

                if (potentiel.Item1 >= 0)
                {
                    this.valeur.gameObject.SetActive(true);
                    this.valeur.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(potentiel.Item1).texture);
                }
                else
                    this.valeur.gameObject.SetActive(false);

                // A Blesse value other than 0 selects the injury image through the blessure
                // lookup; 0 hides the icon.
                if (this._joueur.Blesse != 0)
                {
                    this.pictureBox3.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                    this.pictureBox3.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                    this.pictureBox3.SetPath(Blessures_SVC.RechercherBlessureImage(this._joueur.Blesse));
                    this.pictureBox3.gameObject.SetActive(true);
                }
                else
                    this.pictureBox3.gameObject.SetActive(false);

                // An IdEquipe of 0 or less shows the free-agent label in place of a team name.
                if (this._joueur.EtatCivil.IdEquipe > 0)
                {
                    this.label_equipe.Text = Equipes_SVC.RechercherNomCourtEquipe(this._joueur.EtatCivil.IdEquipe);
                    this.logoTeam.gameObject.SetActive(false);
                    this.logoTeam.SetDefaultSizeLogo(Styles.LogoSize.Normal);
                    this.logoTeam.SetupTeam(Equipes_SVC.RechercherEquipeParId(this._joueur.EtatCivil.IdEquipe), true, false);
                }
                else
                {
                    this.label_equipe.Text = Localisation.GetStringFromResources("TRANSFERT_AGENT_LIBRE");
                    this.logoTeam.gameObject.SetActive(false);
                }
            }
            else
                return false;
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("SetJoueur"));
        }
        return true;
    }

    /// <summary>
    /// The chart is cleared and then gets four bars: attack, defense, mental and physical averages.
    /// Each bar is labelled with the first three characters of its localized title and coloured
    /// from the average divided by 20, so an average of 15 gives 0.75. A localized title shorter
    /// than three characters makes Substring throw; the catch logs it, and the bars after it are
    /// neither added nor refreshed.
    /// </summary>
    private void RemplirGraphique(Joueur joueur)
    {
        try
        {
            this.chartStats.ClearDatas();

            this.chartStats.AddData(new DataBarChart(Convert.ToSingle(joueur.Attributs.GetMoyenneAttaque()), Localisation.GetStringFromResources("JOUEUR_DETAIL_ATTAQUE").Substring(0, 3), LibTRANSVERSE.Helper.Couleurs.RechercherCouleurDepuisPourcentage(joueur.Attributs.GetMoyenneAttaque() / 20.0), Color.clear));
            this.chartStats.AddData(new DataBarChart(Convert.ToSingle(joueur.Attributs.GetMoyenneDefense()), Localisation.GetStringFromResources("JOUEUR_DETAIL_DEFENSE").Substring(0, 3), LibTRANSVERSE.Helper.Couleurs.RechercherCouleurDepuisPourcentage(joueur.Attributs.GetMoyenneDefense() / 20.0), Color.clear));
            this.chartStats.AddData(new DataBarChart(Convert.ToSingle(joueur.Attributs.GetMoyenneMental()), Localisation.GetStringFromResources("JOUEUR_DETAIL_MENTAL").Substring(0, 3), LibTRANSVERSE.Helper.Couleurs.RechercherCouleurDepuisPourcentage(joueur.Attributs.GetMoyenneMental() / 20.0), Color.clear));
            this.chartStats.AddData(new DataBarChart(Convert.ToSingle(joueur.Attributs.GetMoyennePhysique()), Localisation.GetStringFromResources("JOUEUR_DETAIL_PHYSIQUE").Substring(0, 3), LibTRANSVERSE.Helper.Couleurs.RechercherCouleurDepuisPourcentage(joueur.Attributs.GetMoyennePhysique() / 20.0), Color.clear));

            this.chartStats.RefreshGraph();
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RemplirGraphique"));
        }
    }

    /// <summary>
    /// Only activates the GameObject.
    /// </summary>
    public void AnimerWidget()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Requires a Tooltip component on the same GameObject; GetComponent returns null otherwise and
    /// the assignment throws.
    /// </summary>
    public void SetArrowPosition(ArrowPosition arrowPosition)
    {
        this.GetComponent<Tooltip>().arrowPosition = arrowPosition;
    }
}
