/*
 * One cell of the monthly calendar. It holds a date, a team id and possibly a match, and redraws
 * itself through Load whenever Init or SetMatch changes them. With no match it hides its texts and
 * logo. With a match it shows the opponent, the competition, the opponent's logo and, once a
 * result exists, the score. Load also frames the cell when its date is the current game day and
 * picks the row colour from AlternateBackground.
 */
using System;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;
using LibLOCA;
using LibSVC;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Statistiques;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibMETIER;
using UnityEngine;
using UnityEngine.UI;

using Assets.Scripts.UIElements;

public class ScheduleDayController : MonoBehaviour
{
    public ExtendedTextController textblock_resultat;
    public ExtendedTextController text_jour;
    public ExtendedTextController textblock_equipe_1;
    public ExtendedTextController textblock_championnat_1;
    public ExtendedImageController img_logo_equipe_1;
    public Image imageBackground;
    public bool AlternateBackground;
    public Image Border;

    private int id_Equipe;
    public int Id_Equipe { get { return id_Equipe; } set { id_Equipe = value; } }

    private LibMETIER.Calendrier.CalendrierMatch _cm;
    private DateTime _date;
    public DateTime Date { get { return _date; } set { _date = value; } }
    public LibMETIER.Calendrier.CalendrierMatch ObjetMatch { get { return this._cm; } set { this._cm = value; } }

    public int resultat_existe = 0;

    public void Init(DateTime date, int id_equipe, bool alternateBackground)
    {
        this._date = date;
        this.id_Equipe = id_equipe;
        this.AlternateBackground = alternateBackground;
        Load();
    }

    public void SetMatch(LibMETIER.Calendrier.CalendrierMatch cm)
    {
        this._cm = cm;
        // The cell's date is replaced by the match date, time of day included; Load only reads its
        // day, month and year.
        this._date = cm.DateDuMatch;
        Load();
    }

    public void Load()
    {
        try
        {
            // The day number is written even when there is no match, but the branch below then
            // hides it, so days without a match show no number.
            text_jour.Text = _date.Day.ToString();


            if (_cm == null)
            {
                textblock_resultat.gameObject.SetActive(false);
                text_jour.gameObject.SetActive(false);
                textblock_equipe_1.gameObject.SetActive(false);
                textblock_championnat_1.gameObject.SetActive(false);
                img_logo_equipe_1.gameObject.SetActive(false);
            }
            else
            {
                textblock_resultat.gameObject.SetActive(true);
                text_jour.gameObject.SetActive(true);
                textblock_equipe_1.gameObject.SetActive(true);
                textblock_championnat_1.gameObject.SetActive(true);
                img_logo_equipe_1.gameObject.SetActive(true);

                LibMETIER.Equipes.Equipe adversaire = null;
                // The opponent is whichever side is not the team: when the team plays away the
                // home side is fetched, otherwise the away side.
                if (_cm.EquipeAway == this.Id_Equipe)
                {
                    adversaire = Equipes_SVC.RechercherEquipeParId(_cm.EquipeHome);
                }
                else
                {
                    adversaire = Equipes_SVC.RechercherEquipeParId(_cm.EquipeAway);
                }

                // The competition is resolved from the match's competition id, type and country
                // plus the opponent's Sexe. If the opponent lookup returned null, reading Sexe
                // throws and the catch below logs it.
                LibMETIER.Competitions.Competition comp_en_cours = Competitions_SVC.RechercherCompetitionDepuisLesParametres(_cm.IdCompetition, _cm.Type_competition, _cm.Pays_id, adversaire.Sexe);

                List<AffichageDesHyperlinks> ehpC = new List<AffichageDesHyperlinks>();
                // The same "#link" token is used as the key when the link is added here and when
                // the text is set on the block below.
                AffichageDesHyperlinks.AjouterUneCompetition("#link", comp_en_cours, ref ehpC, true, false);
                textblock_championnat_1.GetXamlHyperlink("#link", ehpC, false);

                List<AffichageDesHyperlinks> ehpE = new List<AffichageDesHyperlinks>();
                AffichageDesHyperlinks.AjouterUneEquipe("#link", adversaire, ref ehpE, true, false);
                // Away matches put the localised TEXT_AT_TEAM word and a space before the opponent
                // link; home matches show the link alone.
                textblock_equipe_1.GetXamlHyperlink((_cm.EquipeAway == this.Id_Equipe ? LibLOCA.Localisation.GetStringFromResources("TEXT_AT_TEAM") + " " :string.Empty)+ "#link", ehpE, false);

                img_logo_equipe_1.WantedHeight = 50;
                img_logo_equipe_1.WantedWidth = 50;
                img_logo_equipe_1.SetupTeam(adversaire,true,true);
                // The logo is sized 50 by 50 and tinted white at 30% alpha, so it is drawn faded.
                img_logo_equipe_1.imageComponent.color = new Color(1,1,1,0.3f);

                LibMETIER.Matchs.ResultatMatch resultat_complet = Calendrier_SVC.RechercherResultatCompletMatch(_cm.IdMatch);
                if (resultat_complet != null)
                {
                    textblock_resultat.gameObject.SetActive(true);
                    // The score becomes a hyperlink only when the match has recorded statistics;
                    // otherwise the plain ScoreStr is shown.
                    if (Statistiques_SVC.RechercherLesStatistiquesDUnMatch(_cm.IdMatch).Count > 0)
                    {
                        List<AffichageDesHyperlinks> ehpScore = new List<AffichageDesHyperlinks>();
                        AffichageDesHyperlinks.AjouterUnScore("#link", resultat_complet, ref ehpScore, true);
                        textblock_resultat.GetXamlHyperlink("#link", ehpScore, false);
                    }
                    else
                    {
                        textblock_resultat.SetText(resultat_complet.ScoreStr, true, true);
                    }
                }
                else
                    textblock_resultat.gameObject.SetActive(false);
            }

            // The border takes the button colour only when year, month and day all equal the game
            // date. Every other cell gets a clear border, which also removes a frame left by an
            // earlier Load.
            if (_date.Year == Partie_Memoire.DateActuelle.Year)
            {
                if (_date.Month == Partie_Memoire.DateActuelle.Month)
                {
                    if (_date.Day == Partie_Memoire.DateActuelle.Day)
                    {
                        this.Border.color = GameController.This.StylesResources.ColorButtonNormal;
                    }
                    else
                        this.Border.color = Color.clear;
                }
                else
                    this.Border.color = Color.clear;
            }
            else
                this.Border.color = Color.clear;

            if (AlternateBackground)
                imageBackground.color = GameController.This.StylesResources.GridRow1;
            else
                imageBackground.color = GameController.This.StylesResources.GridRow0;
        }
        catch (Exception ex)
        {
            // Failures are logged and swallowed, so a cell can be left with only some of its
            // elements shown.
            Monitoring.Exception(ex, this.GetType() + " > " +
                  LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }
}
