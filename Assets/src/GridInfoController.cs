/*
 * Fills an info card laid out on an ExtendedGrid with one of four kinds of record, chosen by the
 * type passed to Init: a Joueur (0), an Equipe (1), a Competition (2) or a Coach (3), each looked
 * up by id through the LibSVC services. Init sets the photo, up to two flag images, a name
 * hyperlink, two secondary text lines and a star image, switching each on or off, then marks the
 * grid dirty. Awake subscribes gridUpdated to the LayoutRefreshed event of the ExtendedGrid on the
 * same GameObject. After each layout the star is refitted, and SetSizeLogo turns the summed row
 * heights into a height limit for ModifierTailleMaxLogos, which sizes the photo.
 */
using Assets.Scripts.UIElements;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GridInfoController : MonoBehaviour
{
    public HorizontalLayoutGroup layoutStackPanelFlags;
    /// <summary>
    /// Init fills pays1 with a nationality or country flag, and shows pays2 only for a player's
    /// second nationality.
    /// </summary>
    public ExtendedImageController pays1;
    public ExtendedImageController pays2;
    public ExtendedTextController label_nom;
    public ExtendedTextController label2;
    public ExtendedTextController textBlock1;
    /// <summary>
    /// Sized by ModifierTailleMaxLogos from a height limit and the first column's maximum width.
    /// </summary>
    public ExtendedImageController photo;
    /// <summary>
    /// Star image whose sprite comes from a percentage (level, reputation or renown); gridUpdated
    /// refits it whenever it is active.
    /// </summary>
    public ExtendedImageController pictureBox4;
    /// <summary>
    /// Init calls SetDirty on this field; Awake never assigns it, because Awake's grid is a local
    /// of the same name.
    /// </summary>
    public ExtendedGrid grid;
    /// <summary>
    /// Init switches this panel back on at each call, since only the competition branches switch it
    /// off.
    /// </summary>
    public GameObject stackpanel_countries;

    // Use this for initialization
    void Awake()
    {
        // The listener goes on the ExtendedGrid of this GameObject; this local hides the grid
        // field rather than setting it.
        ExtendedGrid grid = GetComponent<ExtendedGrid>();

        grid.LayoutRefreshed.AddListener(gridUpdated);
    }

    /// <summary>
    /// Runs after every layout of the grid; the star is refitted only while visible, and the photo
    /// is resized on every call.
    /// </summary>
    private void gridUpdated(ExtendedGrid arg0)
    {
        if (pictureBox4.gameObject.activeInHierarchy)
        {
            RectTransform ph = (pictureBox4.transform as RectTransform);
            Rect phr = ph.rect;

            // The star image is refitted to the width of column 2 and to the name label's height
            // plus 3, keeping the image's current width-to-height ratio; a grid with fewer
            // than three columns gives its last one.
            ph.sizeDelta = LibTRANSVERSE.Helper.ImageExtensions.GetBestRatioForImage(phr.width, phr.height, arg0.Columns[Math.Min(2, arg0.Columns.Count - 1)].ActualWidth, (label_nom.transform as RectTransform).rect.height + 3);
        }

        SetSizeLogo();
    }

    /// <summary>
    /// Makes the photo follow the grid's current total row height, less this element's vertical
    /// margin.
    /// </summary>
    public void SetSizeLogo()
    {
        GridElement ge = GetComponent<GridElement>();

        Thickness border_thickness = Thickness.GetThicknessFromMargin(ge.margin);

        // For example, rows of 40 and 30 with top and bottom margins of 5 give 70 - 5 - 5 = 60,
        // which also becomes the photo's height limit.
        ge.WantedHeight = ge.GetComponent<ExtendedGrid>().Rows.Sum(u => u.ActualHeight) - border_thickness.Top - border_thickness.Bottom;

        ModifierTailleMaxLogos(ge.WantedHeight);
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// type picks the record kind: 0 Joueur, 1 Equipe, 2 Competition, 3 Coach; any other value
    /// fills nothing but still marks the grid dirty.
    /// </summary>
    public void Init(int id, int type, float taille_max_hauteur)
    {
        try
        {
            // The photo is sized from the caller's height limit before any content is set; later
            // layouts resize it again through SetSizeLogo.
            ModifierTailleMaxLogos(taille_max_hauteur);

            stackpanel_countries.gameObject.SetActive(true);

            switch (type)
            {
                case 0:

                    LibMETIER.Joueurs.Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(id);

                    photo.SetPath(LibSVC.Joueurs.Joueurs_SVC.RechercherLienPhoto(joueur));

                    pays1.SetPath(LibSVC.Geographie.Pays_SVC.GetDrapeauLink(joueur.EtatCivil.Nationalite));

                    if (joueur.EtatCivil.Nationalite_bis > 0)
                    {
                        pays2.SetPath(LibSVC.Geographie.Pays_SVC.GetDrapeauLink(joueur.EtatCivil.Nationalite_bis));

                        pays2.gameObject.SetActive(true);
                    }
                    else
                    {
                        pays2.gameObject.SetActive(false);
                    }

                    // The text handed to GetXamlHyperlink is built from the same key given to
                    // AjouterUnJoueur, so the label shows that one player link.
                    string lienJoueur1 = "#j1";
                    System.Collections.Generic.List<AffichageDesHyperlinks> hls1 = new System.Collections.Generic.List<AffichageDesHyperlinks>();

                    AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref hls1);

                    label_nom.GetXamlHyperlink(lienJoueur1, hls1);

                    // Gives the position text, " - ", then the height text; textBlock1 receives
                    // the position alone and is then hidden.
                    label2.Text = LibSVC.Joueurs.Joueurs_SVC.GetPosteString(joueur.Aptitudes) + " - " + LibSVC.Joueurs.Joueurs_SVC.GetTailleString((int)joueur.EtatCivil.Taille, true, true);
                    textBlock1.Text = LibSVC.Joueurs.Joueurs_SVC.GetPosteString(joueur.Aptitudes);

                    textBlock1.gameObject.SetActive(false);

                    var item = LibSVC.Joueurs.Joueurs_SVC.RechercherLeNiveauDuJoueurParRapportANotreCompetition(joueur);

                    // A negative Item1 hides the star; otherwise Item1 picks the star sprite, and
                    // Item2 becomes the tooltip unless it is empty.
                    if (item.Item1 >= 0)
                    {
                        pictureBox4.gameObject.SetActive(true);

                        pictureBox4.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(item.Item1).texture);

                        if (item.Item2.Length > 0)
                        {
                            pictureBox4.Tooltip = item.Item2;
                        }
                        else
                        {
                            pictureBox4.Tooltip = null;
                        }
                    }
                    else
                    {
                        pictureBox4.gameObject.SetActive(false);
                    }
                    break;

                case 1:
                    LibMETIER.Equipes.Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id);

                    string lienLogoEquipe = LibSVC.Equipes.Equipes_SVC.GetLinkLogo(equipe);

                    // An empty logo link hides the photo instead of loading a blank path.
                    if (lienLogoEquipe.Length > 0) photo.SetPath(lienLogoEquipe);
                    else photo.gameObject.SetActive(false);

                    pays1.SetPath(LibSVC.Geographie.Pays_SVC.GetDrapeauLink(equipe.PaysId));

                    // The flag path is set, but the flag stays hidden for every team; pays2 is
                    // hidden as well.
                    pays1.gameObject.SetActive(false);

                    pays2.gameObject.SetActive(false);

                    string lienEquipe = "#e1";
                    System.Collections.Generic.List<AffichageDesHyperlinks> hls = new System.Collections.Generic.List<AffichageDesHyperlinks>();

                    AffichageDesHyperlinks.AjouterUneEquipe(lienEquipe, equipe, ref hls, true);

                    label_nom.GetXamlHyperlink(lienEquipe, hls);

                    // Both lines are cleared first, so a team with no championship or coach never
                    // shows text left over from an earlier call.
                    textBlock1.Text = string.Empty;
                    label2.Text = string.Empty;

                    // Only clubs and national teams set textBlock1's visibility; any other Equipe
                    // type leaves it as it was.
                    if (equipe is LibMETIER.Equipes.Clubs.EquipeClub)
                    {
                        LibMETIER.Equipes.Clubs.EquipeClub equipeClub = (LibMETIER.Equipes.Clubs.EquipeClub)equipe;

                        // A club with ChampionnatId above 0 shows its championship as a link in
                        // textBlock1; otherwise that line is hidden.
                        if (equipeClub.ChampionnatId > 0)
                        {
                            textBlock1.gameObject.SetActive(true);

                            LibMETIER.Competitions.Competition compet = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(equipeClub.ChampionnatId);

                            string lien_compet = "#c1";
                            System.Collections.Generic.List<AffichageDesHyperlinks> hls_compet = new System.Collections.Generic.List<AffichageDesHyperlinks>();

                            AffichageDesHyperlinks.AjouterUneCompetition(lien_compet, compet, ref hls_compet);

                            textBlock1.GetXamlHyperlink(lien_compet, hls_compet);
                        }
                        else
                        {
                            textBlock1.gameObject.SetActive(false);
                        }
                    }
                    else if (equipe is LibMETIER.Equipes.Nationales.EquipeNationale)
                    {
                        pays1.gameObject.SetActive(false);
                        textBlock1.gameObject.SetActive(false);
                    }
                    label2.gameObject.SetActive(true);
                    // label2 shows the coach as a link, or the localized EQUIPE_SANS_COACH text
                    // when CoachId is 0 or below.
                    if (equipe.CoachId > 0)
                    {
                        LibMETIER.Coachs.Coach coach = LibSVC.Coachs.Coachs_SVC.RechercherCoachParId(equipe.CoachId);

                        string lienCoach = "#c1";
                        System.Collections.Generic.List<AffichageDesHyperlinks> hlsCoach = new System.Collections.Generic.List<AffichageDesHyperlinks>();

                        AffichageDesHyperlinks.AjouterUnCoach(lienCoach, coach, ref hlsCoach);

                        label2.GetXamlHyperlink(lienCoach, hlsCoach);
                    }
                    else
                    {
                        label2.GetXamlHyperlink(LibLOCA.Localisation.GetStringFromResources("EQUIPE_SANS_COACH"));
                    }

                    // Both branches hide the star, so teams never show one, whatever their squad
                    // size.
                    if (equipe.ListeJoueurs.Count > 0)
                    {
                        pictureBox4.gameObject.SetActive(false);
                    }
                    else
                    {
                        pictureBox4.gameObject.SetActive(false);
                    }
                    break;

                case 2:

                    LibMETIER.Competitions.Competition competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(id);

                    string lien_logo_competition = LibSVC.Competitions.Competitions_SVC.GetLienLogo(competition.AbrevLogo);

                    // The logo link is a file path, so a file missing from disk hides the photo
                    // instead of loading nothing.
                    if (File.Exists(lien_logo_competition))
                    {
                        photo.SetPath(lien_logo_competition);
                    }
                    else photo.gameObject.SetActive(false);

                    textBlock1.Text = string.Empty;

                    if (competition is LibMETIER.Competitions.Clubs.CompetitionClub)
                    {
                        LibMETIER.Competitions.Clubs.CompetitionClub competition2 = (LibMETIER.Competitions.Clubs.CompetitionClub)competition;

                        if (competition2.ChampionnatPays > 0)
                        {
                            // This inner try means a failing flag lookup only hides both flags,
                            // and the rest of the card is still filled instead of jumping to
                            // Init's outer catch.
                            try
                            {
                                string drapeauCompetition = LibSVC.Geographie.Pays_SVC.GetDrapeauLink(competition2.ChampionnatPays);

                                if (File.Exists(drapeauCompetition))
                                {
                                    pays1.SetPath(drapeauCompetition);

                                    pays2.gameObject.SetActive(false);
                                }
                                else
                                {
                                    pays2.gameObject.SetActive(false);
                                    pays1.gameObject.SetActive(false);
                                }
                            }
                            catch
                            {
                                pays2.gameObject.SetActive(false);
                                pays1.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            // A club competition without a country (ChampionnatPays 0 or below)
                            // hides the whole flag panel.
                            stackpanel_countries.gameObject.SetActive(false);
                            pays2.gameObject.SetActive(false);
                            pays1.gameObject.SetActive(false);
                        }

                        // The president's name is stored in textBlock1, but the line stays hidden.
                        textBlock1.Text = competition2.President;

                        textBlock1.gameObject.SetActive(false);
                    }
                    else
                    {
                        stackpanel_countries.gameObject.SetActive(false);
                        pays2.gameObject.SetActive(false);
                        pays1.gameObject.SetActive(false);

                        textBlock1.gameObject.SetActive(false);
                    }

                    string lienCompetition = "#c1";
                    System.Collections.Generic.List<AffichageDesHyperlinks> hlsCompetition = new System.Collections.Generic.List<AffichageDesHyperlinks>();

                    AffichageDesHyperlinks.AjouterUneCompetition(lienCompetition, competition, ref hlsCompetition);

                    label_nom.GetXamlHyperlink(lienCompetition, hlsCompetition);

                    // The creation date is written to label2, which is then hidden.
                    label2.Text = competition.DateDeCreation.ToString();
                    label2.gameObject.SetActive(false);

                    // Competitions always show the star, from their Reputation.
                    pictureBox4.gameObject.SetActive(true);

                    pictureBox4.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(competition.Reputation).texture);

                    break;

                case 3:

                    LibMETIER.Coachs.Coach coach2 = LibSVC.Coachs.Coachs_SVC.RechercherCoachParId(id);

                    photo.SetPath(LibSVC.Coachs.Coachs_SVC.GetLinkImage(coach2));

                    pays1.SetPath(LibSVC.Geographie.Pays_SVC.GetDrapeauLink(coach2.NationaliteId));

                    pays2.gameObject.SetActive(false);

                    string lienCoach2 = "#c1";
                    System.Collections.Generic.List<AffichageDesHyperlinks> hlsCoach2 = new System.Collections.Generic.List<AffichageDesHyperlinks>();

                    AffichageDesHyperlinks.AjouterUnCoach(lienCoach2, coach2, ref hlsCoach2);

                    label_nom.GetXamlHyperlink(lienCoach2, hlsCoach2);

                    // For example, an age of 52 gives "52 " followed by the localized GENERAL_ANS
                    // text.
                    label2.Text = coach2.Age + " " + LibLOCA.Localisation.GetStringFromResources("GENERAL_ANS");

                    label2.gameObject.SetActive(true);
                    textBlock1.gameObject.SetActive(true);

                    // Collects the coach's club and national team as links: EquipeId 5 and
                    // EquipeNationaleId 12 give "#t1, #t2", and a national team alone gives "#t2".
                    string lienEquipe2 = string.Empty;
                    System.Collections.Generic.List<AffichageDesHyperlinks> hls2 = new System.Collections.Generic.List<AffichageDesHyperlinks>();

                    if (coach2.EquipeId > 0)
                    {
                        LibMETIER.Equipes.Equipe equipe2 = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(coach2.EquipeId);

                        lienEquipe2 = "#t1";
                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe2, ref hls2, true);
                    }

                    if (coach2.EquipeNationaleId > 0)
                    {
                        if (coach2.EquipeId > 0) lienEquipe2 += ", ";

                        lienEquipe2 += "#t2";
                        LibMETIER.Equipes.Equipe equipe2 = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(coach2.EquipeNationaleId);

                        AffichageDesHyperlinks.AjouterUneEquipe("#t2", equipe2, ref hls2, true);
                    }
                    else if (coach2.EquipeId == 0)
                    {
                        textBlock1.gameObject.SetActive(false);
                    }

                    // Renders only when at least one team link was added.
                    if (lienEquipe2.Length > 0) textBlock1.GetXamlHyperlink(lienEquipe2, hls2);

                    pictureBox4.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(coach2.Renomee).texture);

                    break;
            }

            // Asks the grid to lay out again for the new texts and images; this needs the grid
            // field to be assigned from outside this class.
            grid.SetDirty();
        }
        catch (Exception ex)
        {
            // Reports the exception with this type and method name and swallows it; any content
            // set before the failure stays on the card.
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Turns a height limit into the photo's wanted size, less the photo element's own margins;
    /// Init calls it with the caller's limit and SetSizeLogo with the laid-out height.
    /// </summary>
    public void ModifierTailleMaxLogos(float taille_max_hauteur)
    {
        GridElement ge = photo.GetComponent<GridElement>();

        Thickness border_thickness = Thickness.GetThicknessFromMargin(ge.margin);

        ExtendedGrid eg = GetComponent<ExtendedGrid>();

        // For example, a limit of 80 with top and bottom margins of 4 gives 72, and a first-column
        // MaxWidth of 100 with side margins of 2 gives a width of 96.
        photo.WantedHeight = taille_max_hauteur - border_thickness.Top - border_thickness.Bottom;
        // A grid with no column yet (before its first layout) is one star column without a maximum width.
        photo.WantedWidth = (eg.Columns.Count > 0 ? eg.Columns[0].MaxWidth : 0) - border_thickness.Left - border_thickness.Right;
        // Applies the new WantedHeight and WantedWidth to the photo.
        photo.RefreshSize();
    }
}
