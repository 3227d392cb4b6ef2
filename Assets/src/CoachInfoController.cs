/*
 * Shows a coach's profile page with nine attribute scores and, when present, a club block and a
 * national-team block, each with a hyperlinked team name, a logo, contract dates and a salary.
 * Awake sizes the layout and sets the fixed attribute captions. Update then loads the coach by id
 * into _coach and, unless told otherwise, calls Remplir. Remplir fills the club block, then the
 * national block, then the scores through note, and finally sets top margins based on which team
 * ids are set. Each fill step catches and logs its own exceptions, so a failure in one step leaves
 * that step's widgets as they were.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LibMETIER.Joueurs;
using System.IO;
using LibTRANSVERSE.Helper;
using LibSVC.Equipes;
using LibLOCA;
using LibSVC.Devises;
using LibSVC.Coachs;
using LibMETIER.IHM;
using LibMETIER.Coachs;
using LibMETIER.Contrats;
using LibSVC.Contrats;


public class CoachInfoController : MonoBehaviour, IPageBPM,IPageCoach {
    /// <summary>
    /// Set only by Update and null until then; every fill method and GetIdCoach read it.
    /// </summary>
    private Coach _coach;

    /// <summary>
    /// The label_* and titre_* fields receive localized captions, while the *_valeur and valeur_*
    /// fields receive the coach's figures; the club and national sets mirror each other field for
    /// field.
    /// </summary>
    public ExtendedTextController label_gestion_joueur, label_formation,
                    label_experience, label_coaching,
                    label_entrainement, label_sang_froid, label_gestion_arbitres, label_sincerite,
                    label_patience, titre_attributs, 
                    label_gestion_joueur_valeur, label_formation_valeur,
                    label_experience_valeur, label_coaching_valeur,
                    label_entrainement_valeur, label_sang_froid_valeur,
                    label_gestion_arbitres_valeur, label_sincerite_valeur,
                    label_patience_valeur,
        
        titre_equipe_club, valeur_nom_equipe_club, label_nom_equipe_club, label_debut_club, label_fin_club,label_salaire_club,
        valeur_debut_club, valeur_fin_club,valeur_salaire_club,
        label_nom_equipe_nationale, label_debut_nationale, label_fin_nationale, valeur_fin_nationale,label_salaire_nationale,
        valeur_salaire_nationale, valeur_debut_nationale, titre_equipe_nationale, valeur_nom_equipe_nationale;

    /// <summary>
    /// The two team grids are shown or hidden per coach; Remplir only changes the margin of
    /// grid_note.
    /// </summary>
    public GameObject grid_equipe_club, grid_equipe_nationale, grid_note;

    public ExtendedImageController logo_equipe_club, logo_equipe_nationale;

    void Awake()
    {
        // Runs before any data is shown, so logo heights and grid padding are already in place for
        // the first fill.
        ModifierLaTailleEnFonctionDeLaResolution(Screen.width, Screen.height);

        // Each caption ends with the localized colon; label_experience and label_sang_froid reuse
        // JOUEUR_DETAIL_* keys rather than COACH_* keys.
        label_gestion_joueur.Text = Localisation.GetStringFromResources("COACH_MANAGING_PLAYERS") + Localisation.GetColon();
        label_gestion_arbitres.Text = Localisation.GetStringFromResources("COACH_MANAGING_REFEREES") + Localisation.GetColon();
        label_sincerite.Text = Localisation.GetStringFromResources("COACH_SINCERITY") + Localisation.GetColon();
        label_patience.Text = Localisation.GetStringFromResources("COACH_PATIENCE") + Localisation.GetColon();
        label_formation.Text = Localisation.GetStringFromResources("COACH_FORMATION") + Localisation.GetColon();
        label_experience.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_EXP") + Localisation.GetColon();
        label_coaching.Text = Localisation.GetStringFromResources("COACH_COACHING") + Localisation.GetColon();
        label_entrainement.Text = Localisation.GetStringFromResources("COACH_ENTRAINEMENT") + Localisation.GetColon();
        label_sang_froid.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_SANG") + Localisation.GetColon();
        // The section title gets no colon.
        titre_attributs.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_CARACTERISTIQUE");
    }

    void Start()
    {
        // GetComponentsInChildren without includeInactive skips inactive children, so an image
        // hidden at this point is not refreshed here.
        ExtendedImageController[] controls = this.GetComponentsInChildren<ExtendedImageController>();
        foreach(ExtendedImageController control in controls)
        {
            control.RefreshSize();
        }
    }

    void Update()
    {
       
    }

    #region Public

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        // Both logos share the same maximum height from the style resources.
        logo_equipe_club.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
        logo_equipe_nationale.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;

        // Marks both ExtendedGrid layouts dirty so they are rebuilt with the new sizes.
        grid_equipe_club.GetComponent<Assets.Scripts.UIElements.ExtendedGrid>().SetDirty();
        grid_equipe_nationale.GetComponent<Assets.Scripts.UIElements.ExtendedGrid>().SetDirty();

        Thickness margin_text_vertical = Thickness.GetThicknessFromMargin(MarginTypes.MarginTextVerticalSmall); 
        Thickness margin_left_controls = Thickness.GetThicknessFromMargin(MarginTypes.MarginLeftControls);
        
        // Only the first HorizontalLayoutGroup found under each grid is adjusted; a grid without
        // one is left unchanged.
        HorizontalLayoutGroup layoutGroup = grid_equipe_club.GetComponentInChildren<HorizontalLayoutGroup>();

        if (layoutGroup != null)
        {
            // The gap between children comes from the left-controls margin, while all four
            // paddings come from the small vertical text margin.
            layoutGroup.spacing = margin_left_controls.Left;

            // RectOffset padding holds ints, so each margin value goes through Convert.ToInt32.
            layoutGroup.padding.top = Convert.ToInt32(margin_text_vertical.Top);
            layoutGroup.padding.left = Convert.ToInt32(margin_text_vertical.Left);
            layoutGroup.padding.bottom = Convert.ToInt32(margin_text_vertical.Bottom);
            layoutGroup.padding.right = Convert.ToInt32(margin_text_vertical.Right);
        }

        // The same variable is reused to apply identical settings to the national grid.
        layoutGroup = grid_equipe_nationale.GetComponentInChildren<HorizontalLayoutGroup>();

        if (layoutGroup != null)
        {
            layoutGroup.spacing = margin_left_controls.Left;

            layoutGroup.padding.top = Convert.ToInt32(margin_text_vertical.Top);
            layoutGroup.padding.left = Convert.ToInt32(margin_text_vertical.Left);
            layoutGroup.padding.bottom = Convert.ToInt32(margin_text_vertical.Bottom);
            layoutGroup.padding.right = Convert.ToInt32(margin_text_vertical.Right);
        }

    }

    /// <summary>
    /// The team blocks are filled first, then the scores. Each attribute read has its own try, so a
    /// getter that throws shows a fallback of 10 without stopping the remaining rows.
    /// </summary>
    public void Remplir()
    {
        try {
            RemplirClub();
            RemplirEquipeNationale();

            // Example: with _coach null, every getter throws NullReferenceException and each catch
            // runs note(10.0, …); the margin checks below then throw into the outer catch.
            try { note(_coach.AttributGestionJoueur, 0); } catch { note(10.0, 0); }
            try { note(_coach.AttributFormation, 1); } catch { note(10.0, 1); }
            try { note(_coach.AttributExperience, 2); } catch { note(10.0, 2); }
            try { note(_coach.AttributTactique, 3); } catch { note(10.0, 3); }
            try { note(_coach.AttributEntrainement, 4); } catch { note(10.0, 4); }
            try { note(_coach.Attribut_sang_froid, 5); } catch { note(10.0, 5); }
            try { note(_coach.AttributGestionArbitre, 6); } catch { note(10.0, 5); }
            try { note(_coach.AttributSincerite, 7); } catch { note(10.0, 5); }
            try { note(_coach.AttributPatience, 8); } catch { note(10.0, 5); }

            MarginTypes marginTop = MarginTypes.MarginTop;

            // Both ids above zero means both team grids are visible, and only then does the
            // national grid get a top margin.
            if (_coach.EquipeId > 0 && _coach.EquipeNationaleId > 0)
            {
                grid_equipe_nationale.GetComponent<Assets.Scripts.UIElements.GridElement>().margin = marginTop;
            }

            // grid_note gets a top margin as soon as at least one team grid is visible.
            if (_coach.EquipeId > 0 || _coach.EquipeNationaleId > 0)
            {
                grid_note.GetComponent<Assets.Scripts.UIElements.GridElement>().margin = marginTop;
            }
        }catch(Exception e)
        {
            // The error is logged with the class and current method name, and the page keeps
            // whatever was already filled.
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Returns true whatever the page's state.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// The saved state is ignored; going back simply refills from the current _coach.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        Remplir();
    }

    public StateUserControl GetState()
    {
        // There is nothing page-specific to save, so an empty state is returned, which RemplirBack
        // ignores anyway.
        return new StateUserControl();
    }
    #endregion

    #region Private

    /// <summary>
    /// An EquipeId above zero means the coach has a club; zero or a negative value hides the whole
    /// club grid and skips every lookup.
    /// </summary>
    private void RemplirClub()
    {
        try{
        if (_coach.EquipeId > 0)
        {
            grid_equipe_club.gameObject.SetActive(true);
            titre_equipe_club.Text = Localisation.GetStringFromResources("CLUB");

            // The team found here feeds the name hyperlink, the logo path and the logo's Tag.
            LibMETIER.Equipes.Equipe team_citation = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(_coach.EquipeId);

            List<AffichageDesHyperlinks> liste_des_hyp = new List<AffichageDesHyperlinks>();

            // The "#e1" tag registered in the list must match the one passed to GetXamlHyperlink
            // so the name text is built from this team entry.
            AffichageDesHyperlinks.AjouterUneEquipe("#e1", team_citation, ref liste_des_hyp, false);
            valeur_nom_equipe_club.GetXamlHyperlink("#e1", liste_des_hyp, false, "RemplirClub", "C:\\RenvolorStudios\\trunk\\dev\\BPM\\PBM2018\\PBM2018\\Assets\\Prefabs\\Coach\\CoachInfoController.cs");

            // If no file exists at this path the logo is hidden, but the team name link stays.
            string path = Equipes_SVC.GetLinkLogo(team_citation);

            if (File.Exists(path))
            {
                logo_equipe_club.gameObject.SetActive(true);
                logo_equipe_club.SetPath(path);
                logo_equipe_club.Tag = team_citation.IdEquipe;
                // The LeftClick handler is removed before being added again, so refilling the
                // page keeps a single subscription.
                logo_equipe_club.LeftClick -= GameController.This.afficher_equipe_detail_Hyperlink;
                logo_equipe_club.LeftClick += GameController.This.afficher_equipe_detail_Hyperlink;
            }
            else
            {
                logo_equipe_club.gameObject.SetActive(false);
            }

            // The club contract is looked up by TypeSaison.CLUB converted to a byte. Without one,
            // the date and salary rows are hidden while the team name remains.
            var contrat = _coach.RechercherContratFromType(Convert.ToByte(TypeSaison.CLUB));
            
            if (contrat != null)
            {
                // These captions are rewritten on every fill because Awake does not set them.
                label_nom_equipe_club.Text = Localisation.GetStringFromResources("RECHERCHER_CLUB_NOM_EQUIPE") + Localisation.GetColon();
                label_debut_club.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_DEBUT") + Localisation.GetColon();
                label_fin_club.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_FIN") + Localisation.GetColon();
                label_salaire_club.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_SALAIRE") + Localisation.GetColon();

                valeur_debut_club.gameObject.SetActive(true);
                label_fin_club.gameObject.SetActive(true);
                label_debut_club.gameObject.SetActive(true);
                valeur_fin_club.gameObject.SetActive(true);
                label_salaire_club.gameObject.SetActive(true);
                valeur_salaire_club.gameObject.SetActive(true);

                // DateTime's constructor throws on an impossible date such as month 0; the catch
                // below logs it, and the date and salary texts keep their previous values.
                System.DateTime dateDebut = new DateTime(contrat.Debut_annee, contrat.Debut_mois, contrat.Debut_jour);
                System.DateTime dateFin = new DateTime(contrat.Fin_annee, contrat.Fin_mois, contrat.Fin_jour);
                // "d" selects the short date pattern of the current culture.
                valeur_debut_club.Text = dateDebut.ToString("d", Localisation.CurrentCulture);
                valeur_fin_club.Text = dateFin.ToString("d", Localisation.CurrentCulture);
                // Salaire is treated as monthly and multiplied by 12 before currency conversion.
                // Example: with Salaire 5000, the yearly amount converted from 60000 is followed
                // by the currency abbreviation and the per-year text, then the converted 5000 per
                // month in parentheses.
                Int64 salaire_annuel_buffer = Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(12 * contrat.Salaire, 0));
                valeur_salaire_club.Text = Utils.Pointf(salaire_annuel_buffer)
                    + Devises_SVC.GetAbreviationDevise()
                    + Localisation.GetStringFromResources("STAFF_PAR_AN")
                    + " (" + Utils.Pointf(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(contrat.Salaire, 0))) + Devises_SVC.GetAbreviationDevise() + " " + Localisation.GetStringFromResources("PAR_MOIS") + ")";
            }
            else
            {
                valeur_debut_club.gameObject.SetActive(false);
                label_fin_club.gameObject.SetActive(false);
                label_debut_club.gameObject.SetActive(false);
                valeur_fin_club.gameObject.SetActive(false);
                label_salaire_club.gameObject.SetActive(false);
                valeur_salaire_club.gameObject.SetActive(false);
            }
        }
        else
        {
            grid_equipe_club.gameObject.SetActive(false);
        }

        }catch(Exception e)
        {
            // The error is logged, and the widgets already set during this fill keep their new
            // values.
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Mirrors RemplirClub for the national team: an EquipeNationaleId above zero shows the grid,
    /// and the contract is looked up with TypeSaison.NATIONALE.
    /// </summary>
    private void RemplirEquipeNationale()
    {
        try
        {
            if (_coach.EquipeNationaleId > 0)
            {
                grid_equipe_nationale.gameObject.SetActive(true);
                titre_equipe_nationale.Text = Localisation.GetStringFromResources("EQUIPE_NATIONALE");

                LibMETIER.Equipes.Equipe team = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(_coach.EquipeNationaleId);

                List<AffichageDesHyperlinks> liste_des_hyp = new List<AffichageDesHyperlinks>();

                AffichageDesHyperlinks.AjouterUneEquipe("#e1", team, ref liste_des_hyp, false);
                valeur_nom_equipe_nationale.GetXamlHyperlink("#e1", liste_des_hyp, false, "RemplirEquipeNationale", "C:\\RenvolorStudios\\trunk\\dev\\BPM\\PBM2018\\PBM2018\\Assets\\Prefabs\\Coach\\CoachInfoController.cs");

                string path = Equipes_SVC.GetLinkLogo(team);

                if (File.Exists(path))
                {
                    logo_equipe_nationale.gameObject.SetActive(true);
                    logo_equipe_nationale.SetPath(path);
                    // As with the club logo, Tag receives the team id before the click handler is
                    // attached.
                    logo_equipe_nationale.Tag = team.IdEquipe;
                    logo_equipe_nationale.LeftClick -= GameController.This.afficher_equipe_detail_Hyperlink;
                    logo_equipe_nationale.LeftClick += GameController.This.afficher_equipe_detail_Hyperlink;
                }
                else {
                    logo_equipe_nationale.gameObject.SetActive(false);
                }

                var contrat = _coach.RechercherContratFromType(Convert.ToByte(TypeSaison.NATIONALE)); 
                
                if (contrat != null)
                {
                    label_nom_equipe_nationale.Text = Localisation.GetStringFromResources("RECHERCHER_CLUB_NOM_EQUIPE") + Localisation.GetColon();
                    label_debut_nationale.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_DEBUT") + Localisation.GetColon();
                    label_fin_nationale.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_FIN") + Localisation.GetColon();
                    label_salaire_nationale.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_SALAIRE") + Localisation.GetColon();

                    valeur_debut_nationale.gameObject.SetActive(true);
                    label_fin_nationale.gameObject.SetActive(true);
                    label_debut_nationale.gameObject.SetActive(true);
                    valeur_fin_nationale.gameObject.SetActive(true);
                    label_salaire_nationale.gameObject.SetActive(true);
                    valeur_salaire_nationale.gameObject.SetActive(true);

                    System.DateTime dateDebut = new DateTime(contrat.Debut_annee, contrat.Debut_mois, contrat.Debut_jour);
                    System.DateTime dateFin = new DateTime(contrat.Fin_annee, contrat.Fin_mois, contrat.Fin_jour);
                    valeur_debut_nationale.Text = dateDebut.ToString("d", Localisation.CurrentCulture);
                    valeur_fin_nationale.Text = dateFin.ToString("d", Localisation.CurrentCulture);
                    // Uses the same yearly figure of 12 monthly salaries, with the monthly amount
                    // in parentheses.
                    Int64 salaire_annuel_buffer = Convert.ToInt64( Devises_SVC.ConvertirSommeDansMonnaieCourante(12 * contrat.Salaire, 0));
                    valeur_salaire_nationale.Text = Utils.Pointf(salaire_annuel_buffer)
                        + Devises_SVC.GetAbreviationDevise()
                        + Localisation.GetStringFromResources("STAFF_PAR_AN")
                        + " (" + Utils.Pointf(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(contrat.Salaire, 0))) + Devises_SVC.GetAbreviationDevise() + " " + Localisation.GetStringFromResources("PAR_MOIS") + ")";
                }
                else
                {
                    valeur_debut_nationale.gameObject.SetActive(false);
                    label_fin_nationale.gameObject.SetActive(false);
                    label_debut_nationale.gameObject.SetActive(false);
                    valeur_fin_nationale.gameObject.SetActive(false);
                    label_salaire_nationale.gameObject.SetActive(false);
                    valeur_salaire_nationale.gameObject.SetActive(false);
                }
            }
            else
            {
                grid_equipe_nationale.gameObject.SetActive(false);
            }

        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Rounds the score, picks its colour from Couleurs.GetCouleurFromNote using
    /// Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES, and writes the colour and number to the row
    /// chosen by nb.
    /// </summary>
    public void note(double notedouble, int nb)
    {
        try {
            // Math.Round with zero digits rounds halves to even: 12.5 becomes 12 and 13.5 becomes
            // 14.
            int note = Convert.ToInt32(Math.Round(notedouble, 0));

            Color color = Couleurs.GetCouleurFromNote(note, LibMETIER.Joueurs.Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES);

            // Values 0 to 8 each select one *_valeur label; any other nb matches no case and
            // changes nothing.
            switch (nb)
            {
                case 0:
                    label_gestion_joueur_valeur.TextColor = color;
                    label_gestion_joueur_valeur.Text = note.ToString();
                    break;
                case 1:
                    label_formation_valeur.TextColor = color;
                    label_formation_valeur.Text = note.ToString();
                    break;
                case 2:
                    label_experience_valeur.TextColor = color;
                    label_experience_valeur.Text = note.ToString();
                    break;
                case 3:
                    label_coaching_valeur.TextColor = color;
                    label_coaching_valeur.Text = note.ToString();
                    break;
                case 4:
                    label_entrainement_valeur.TextColor = color;
                    label_entrainement_valeur.Text = note.ToString();
                    break;
                case 5:
                    label_sang_froid_valeur.TextColor = color;
                    label_sang_froid_valeur.Text = note.ToString();
                    break;
                case 6:
                    label_gestion_arbitres_valeur.TextColor = color;
                    label_gestion_arbitres_valeur.Text = note.ToString();
                    break;
                case 7:
                    label_sincerite_valeur.TextColor = color;
                    label_sincerite_valeur.Text = note.ToString();
                    break;
                case 8:
                    label_patience_valeur.TextColor = color;
                    label_patience_valeur.Text = note.ToString();
                    break;
            }
        }catch(Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Loads the coach by id; with refresh false the widgets keep their old content until Remplir
    /// is called.
    /// </summary>
    public void Update(int id_coach, bool refresh = true)
    {
        _coach = Coachs_SVC.RechercherCoachParId(id_coach);

        if (refresh)
        {
            Remplir();
        }
    }

    /// <summary>
    /// Update must have run first; with _coach still null this throws NullReferenceException.
    /// </summary>
    public int GetIdCoach()
    {
        return _coach.IdCoach;
    }

    /// <summary>
    /// Returns a fixed identifier for this page rather than a description of the coach.
    /// </summary>
    public override string ToString()
    {
        return "fiche_coach";
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    #endregion
}
