/*
 * Runs the new-career setup page: a coach identity form, a world map for picking a club and/or a
 * national team, and a panel of playable competitions, ending in asynchronous game creation. Init
 * must run before Remplir: Init fills the static combo boxes and moves the shared world map into
 * tab 1, and Remplir loads countries, prefills an existing coach profile, colours the map and
 * instantiates the competitions panel and the team-selection popup. A click on a map country opens
 * the popup, whose callback copies the chosen ids back into equipeid and equipeIdNationale.
 * Validation, reached from the competitions panel's validate image or from button2, copies the
 * form into private fields. It then starts a BackgroundWorker whose DoWork reads those fields, and
 * the completed handler restores the UI and switches to the game view only on success.
 */
using Assets.Scripts;
using Assets.Scripts.UIElements;
using LibBDD;
using LibCONSTANTES.Competitions;
using LibCONSTANTES.Joueurs;
using LibLOCA;
using LibMEMOIRE.Geographie;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Geographie;
using LibMETIER.Humains;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Partie;
using LibSVC.Comparaisons;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Nationales;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Geographie;
using LibSVC.Humains;
using LibSVC.Joueurs;
using LibSVC.Metrics;
using LibSVC.Online;
using LibSVC.Partie;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Page controller driven by GameController; the IPageBPM members below report an empty state and
/// let the page always stay displayed and be removed from the central grid.
/// </summary>
public class ChooseTeamController : MonoBehaviour, IPageBPM
{
    public List<int> CorrespondanceIdPays = new List<int>();

    /// <summary>
    /// Currently chosen club id, 0 for none; copied to and from selection_uc around each popup use
    /// and read by validation.
    /// </summary>
    public int equipeid;
    /// <summary>
    /// Currently chosen national team id, 0 for none; kept in step with selection_uc the same way
    /// as equipeid.
    /// </summary>
    public int equipeIdNationale;
    /// <summary>
    /// Read at validation and sent with the game-creation metric.
    /// </summary>
    public int PaysId;
    /// <summary>
    /// Tab index seen on the previous selection change, so the competitions tree is rebuilt only
    /// when tab 2 is newly entered.
    /// </summary>
    int FormerIndex;

    /// <summary>
    /// Countries sorted by nationality name; comboBox_nationalite items are built from it in the
    /// same order, so a combo index is also an index into this list.
    /// </summary>
    private List<Pays> _listeNationalites;
    /// <summary>
    /// Birth years in the same descending order as comboBox_annee_naissance, used to turn a stored
    /// year back into a combo index.
    /// </summary>
    private List<int> _anneesNaissance;

    /// <summary>
    /// Existing coach profile, or null; used for prefilling and for restoring avatar looks when the
    /// sex combo matches it again.
    /// </summary>
    Personne profilACharger;

    /// <summary>
    /// Worker that runs game creation off the main thread; a new one is created on each successful
    /// validation.
    /// </summary>
    private BackgroundWorker _threadChoixEquipe;

    private List<Pays> _listePays;

    /// <summary>
    /// Union of countries with a playable club championship and countries with a national team,
    /// without duplicates.
    /// </summary>
    private List<int> listePaysJouables;

    public int[] CorrespondanceIdEquipe;
    public int[] CorrespondanceIdChampionnat;
    /// <summary>
    /// After Remplir, countries with a national team but no playable club championship; these are
    /// painted yellow on the map.
    /// </summary>
    private List<int> listePaysCompetitionNationale;
    private int _pays_id;
    /// <summary>
    /// Championship of the chosen club, sent to the metric and online-creation calls.
    /// </summary>
    private int _championnat_id;
    /// <summary>
    /// Club id given to Init; above 0 it locks the club choice, so map picks no longer replace the
    /// club.
    /// </summary>
    private int _equipebloquee;

    /// <summary>
    /// Championship handed to the competitions panel each time tab 2 is entered.
    /// </summary>
    CompetitionClub _championnatChoisi;

    PlayableCompetitionsController _competitionsJouablesUC;

    public TabControl tabControl1;

    public ComboBox comboBox_sexe;
    public ComboBox comboBox_jour_naissance;
    public ComboBox comboBox_mois_naissance;
    public ComboBox comboBox_annee_naissance;
    public ComboBox comboBox_nationalite;

    public Image imageLegendClubs;
    public Image imageLegendNationals;

    public TextboxController textBox_nom;
    public TextboxController textBox_prenom;

    public ExtendedTextController label_nom;
    public ExtendedTextController label_prenom;
    public ExtendedTextController label_date_naissance;
    public ExtendedTextController label_nationalite;
    public ExtendedTextController label_sexe;
    public ExtendedTextController textblock_legende_clubs;
    public ExtendedTextController textblock_legende_nationales;
    public ExtendedTextController textboxEquipeChoisie;
    public ExtendedTextController textboxEquipeNationaleChoisie;
    public ExtendedTextController textboxEquipeChoisieChoix;
    public ExtendedTextController textboxEquipeNationaleChoisieChoix;
    public ExtendedTextController textboxAnnulerChoixEquipeClub;
    public ExtendedTextController textboxAnnulerChoixEquipeNationale;
    public ExtendedButton button2;
    public ExtendedButton button1;
    public ExtendedTextController label3;
    public ExtendedImageController imageLogoClub;
    public ExtendedImageController imageLogoNational;
    public EditorAvatarController editeur_avatar;

    public MapController MapsWorld;


    public TeamSelectionController selection_uc;

    /// <summary>
    /// Selected date and country for the new player
    /// </summary>
    int jour_naissance, mois_naissance, annee_naissance, nationalite_coach;
    /// <summary>
    /// Sex index taken from comboBox_sexe, whose options are ordered 0 then 1 to match their byte
    /// tags.
    /// </summary>
    byte sexe_coach;
    int id_equipe_choisie;
    int id_equipe_nationale_choisie;
    /// <summary>
    /// Pairs of competition id and simulation type built at validation and passed to game creation.
    /// </summary>
    List<Tuple<int, byte>> _listeCheckBoxUtilisable;

    /// <summary>
    /// Snapshot of the name boxes taken at validation, so the worker thread reads plain strings
    /// instead of UI controls.
    /// </summary>
    string nom_coach = string.Empty, prenom_coach = string.Empty;

    /// <summary>
    /// Database name sent with the game-creation metric.
    /// </summary>
    public static string database_name = string.Empty;

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Start initialization
    /// </summary>
    public void Init(int equipeid)
    {
        // Stored first because Remplir reads it to decide between the locked-club path and the map
        // scan.
        _equipebloquee = equipeid;

        try
        {
            //initialize color legend
            imageLegendClubs.color = GameController.This.StylesResources.ColorGreen;
            imageLegendNationals.color = GameController.This.StylesResources.ColorYellow;

            // The cancel links stay hidden until NouveauChoixEquipeRealise shows them for a team
            // whose logo file exists.
            textboxAnnulerChoixEquipeClub.gameObject.SetActive(false);
            textboxAnnulerChoixEquipeNationale.gameObject.SetActive(false);


            // Three tabs in order: manager form (0), team map (1), playable championships (2); the
            // button handlers and tabControl1_SelectionChanged rely on these indices.
            List<string> listePrincipal = new List<string>() { LibLOCA.Localisation.GetStringFromResources("BOUTON_LIEN_MANAGER"), LibLOCA.Localisation.GetStringFromResources("BOUTON_LIEN_EQUIPE"), LibLOCA.Localisation.GetStringFromResources("CREER_PARTIE_CHAMPIONNATS_JOUABLE") };
            List<string> listeSecond = new List<string>() { LibLOCA.Localisation.GetStringFromResources("CHOISIR_EQUIPE_TAB3"), LibLOCA.Localisation.GetStringFromResources("CHOISIR_EQUIPE_TAB0"), LibLOCA.Localisation.GetStringFromResources("CHOISIR_EQUIPE_TAB1") };

            tabControl1.SetHeaders(listePrincipal, listeSecond);


            //Titles
            label_nom.Text = LibLOCA.Localisation.GetStringFromResources("NOM_NEW_COACH") + LibLOCA.Localisation.GetColon();
            label_prenom.Text = LibLOCA.Localisation.GetStringFromResources("PRENOM_NEW_COACH") + LibLOCA.Localisation.GetColon();
            label_date_naissance.Text = LibLOCA.Localisation.GetStringFromResources("DATE_NAISSANCE_NEW_COACH") + LibLOCA.Localisation.GetColon();
            label_nationalite.Text = LibLOCA.Localisation.GetStringFromResources("NATIONALITE_NEW_COACH") + LibLOCA.Localisation.GetColon();
            label_sexe.Text = LibLOCA.Localisation.GetStringFromResources("TYPE_SEXE") + LibLOCA.Localisation.GetColon();

            //Sexe
            string[] selectableSex = new string[2] {
                LibLOCA.Localisation.GetStringFromResources("TYPE_FILTRE_SEXE_HOMME"),
                LibLOCA.Localisation.GetStringFromResources("TYPE_FILTRE_SEXE_FEMME")
            };
            // Vider la liste
            comboBox_sexe.ClearItems();
            // Validation uses SelectedIndex as the sex byte while RefreshComboboxNationalities
            // reads the Tag, so option order must stay 0, 1.
            List<ComboBox.OptionData> sexes = new List<ComboBox.OptionData>();
            // Attention the third param must be the same as the value where it is used
            sexes.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("TYPE_FILTRE_SEXE_HOMME"), LibTRANSVERSE.Helper.ImageExtensions.LoadImage(Joueurs_SVC.RechercherLienSexe((byte)0)), (byte)0) { isSelected = true });
            sexes.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("TYPE_FILTRE_SEXE_FEMME"), LibTRANSVERSE.Helper.ImageExtensions.LoadImage(Joueurs_SVC.RechercherLienSexe((byte)1)), (byte)1));
            comboBox_sexe.AddItems(sexes);

            //Texts
            textblock_legende_clubs.Text = LibLOCA.Localisation.GetStringFromResources("NEWPARTIE_LEGENDE_0");
            textblock_legende_nationales.Text = LibLOCA.Localisation.GetStringFromResources("NEWPARTIE_LEGENDE_1");
            textboxEquipeChoisie.Text = LibLOCA.Localisation.GetStringFromResources("EQUIPE_CHOISIE") + LibLOCA.Localisation.GetColon();
            textboxEquipeNationaleChoisie.Text = LibLOCA.Localisation.GetStringFromResources("EQUIPE_NATIONALE_CHOISIE") + LibLOCA.Localisation.GetColon();
            textboxEquipeChoisieChoix.Text = LibLOCA.Localisation.GetStringFromResources("ENTRAINEMENT_AUCUNE");
            textboxEquipeNationaleChoisieChoix.Text = LibLOCA.Localisation.GetStringFromResources("ENTRAINEMENT_AUCUNE");

            imageLogoClub.gameObject.SetActive(false);
            imageLogoNational.gameObject.SetActive(false);

            //Buttons text
            button2.SetText(LibLOCA.Localisation.GetStringFromResources("SUIVANT"), true);
            button1.SetText(LibLOCA.Localisation.GetStringFromResources("SUIVANT"), true);

            label3.Text = LibLOCA.Localisation.GetStringFromResources("NOUVEAU_COACH_NOTE");

            //jours de naissance
            comboBox_jour_naissance.ClearItems();
            List<ComboBox.OptionData> jours = new List<ComboBox.OptionData>();
            // Days 1 to 31 for every month; impossible dates such as 31/2 are rejected at
            // validation by the DateTime constructor. Day d sits at index d-1, which Remplir
            // relies on.
            for (int i2 = 1; i2 < 32; i2++)
            {
                jours.Add(new ComboBox.OptionData(i2.ToString(), (Texture2D)null, i2) { isSelected = i2 == 1 });
            }
            comboBox_jour_naissance.AddItems(jours);

            //mois de naissance
            comboBox_mois_naissance.ClearItems();
            List<ComboBox.OptionData> mois = new List<ComboBox.OptionData>();
            // Months 1 to 12, month m at index m-1.
            for (int i2 = 1; i2 < 13; i2++)
            {
                mois.Add(new ComboBox.OptionData(i2.ToString(), (Texture2D)null, i2) { isSelected = i2 == 1 });
            }
            comboBox_mois_naissance.AddItems(mois);

            //annee de naissance
            comboBox_annee_naissance.ClearItems();
            List<ComboBox.OptionData> annees = new List<ComboBox.OptionData>();
            _anneesNaissance = new List<int>();

            int anneeDeb = NouvellePartie_SVC.RechercherDateDebutPartie();

            // Years run downward from start-15 while above start-75; with a start year of 2020
            // that is 2005 down to 1946, 60 entries, and the youngest is selected by default.
            for (int i2 = anneeDeb - 15; i2 > anneeDeb - 80 + 5; i2--)
            {
                _anneesNaissance.Add(i2);
                annees.Add(new ComboBox.OptionData(i2.ToString(), (Texture2D)null, i2) { isSelected = i2 == anneeDeb - 15 });
            }
            comboBox_annee_naissance.AddItems(annees);

            textBox_nom.SetText(string.Empty, LibLOCA.Localisation.GetStringFromResources("NOM_NEW_COACH"));
            textBox_prenom.SetText(string.Empty, LibLOCA.Localisation.GetStringFromResources("PRENOM_NEW_COACH"));

            // The world map belongs to GameController and is shared; it is reset, placed in grid
            // cell 0,0 and reparented into tab 1 with local layout kept.
            MapsWorld = GameController.This.MapWorld;
            MapsWorld.DisplayTooltipCountry = true;

            GridElement gridWorldMap = MapsWorld.GetComponent<GridElement>();
            gridWorldMap.row = 0;
            gridWorldMap.column = 0;
            gridWorldMap.margin = MarginTypes.Default;
            MapsWorld.ResetMap(true);

            MapsWorld.transform.SetParent(tabControl1.TabObjects[1].TabContent.transform, false);
            MapsWorld.gameObject.SetActive(true);
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed, so the page can be left partly initialised.
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Fill all the elements initialized in init
    /// </summary>
    public void Remplir()
    {
        try
        {
            // The list must be loaded and sorted before RefreshComboboxNationalities and before
            // the profile's nationality index is looked up in it.
            _listeNationalites = Pays_SVC.RechercherTousLesPays(true);
            _listeNationalites.Sort(ComparaisonPays.TrierPaysParNationaliteAsc);
            RefreshComboboxNationalities();

            profilACharger = Profils_Coachs_SVC.GetProfilCoachExistant();
            // Indices are derived from stored values, e.g. day 15 gives index 14; FindIndex yields
            // -1 when the stored year or nationality is absent from the lists.
            if (profilACharger != null)
            {
                comboBox_annee_naissance.SelectedIndex = _anneesNaissance.FindIndex(u => u == profilACharger.AnneeNaissance);
                comboBox_jour_naissance.SelectedIndex = profilACharger.JourNaissance - 1;
                comboBox_mois_naissance.SelectedIndex = profilACharger.MoisNaissance - 1;
                comboBox_nationalite.SelectedIndex = _listeNationalites.FindIndex(u => u.Id == profilACharger.NationaliteId);
                comboBox_sexe.SelectedIndex = profilACharger.Sexe;
                textBox_nom.SetText(profilACharger.Nom, LibLOCA.Localisation.GetStringFromResources("NOM_NEW_COACH"));
                textBox_prenom.SetText(profilACharger.Prenom, LibLOCA.Localisation.GetStringFromResources("PRENOM_NEW_COACH"));
            }

            _listePays = Pays_SVC.RechercherTousLesPays(false);
            _listePays.Sort(ComparaisonPays.TrierPaysParNomAsc);

            // Working copy of the global country list, with the country of id 143 left out of the
            // playable scan.
            List<Pays> nationsInTheWorld = new List<Pays>(Pays_Memoire.ListePays);
            nationsInTheWorld.RemoveAll(u => u.Id == 143);

            listePaysJouables = new List<int>();
            List<int> listePaysCoupeJouable = new List<int>();
            listePaysCompetitionNationale = new List<int>();

            // Locked-club path: the club's name, logo, championship and country are shown and
            // equipeid is set, while the map scan is skipped, so listePaysCoupeJouable stays empty
            // and no country turns green.
            if (_equipebloquee > 0)
            {
                _championnat_id = EquipesClubs_SVC.RechercherEquipeParId(_equipebloquee).ChampionnatId;
                EquipeClub chp = EquipesClubs_SVC.RechercherEquipeParId(_equipebloquee);

                textboxEquipeChoisieChoix.Text = chp.NomCourtEquipe;
                string logolink = Equipes_SVC.GetLinkLogo(chp);
                // The logo is shown only when its file exists on disk; otherwise the image stays
                // hidden.
                if (System.IO.File.Exists(logolink))
                {
                    imageLogoClub.SetDefaultSizeLogo(Styles.LogoSize.Normal);
                    imageLogoClub.SetPath(logolink);
                    imageLogoClub.gameObject.SetActive(true);
                }
                else
                {
                    imageLogoClub.gameObject.SetActive(false);
                }

                _championnatChoisi = CompetitionsClubs_SVC.RechercherChampionnatParId(_championnat_id, true);
                _pays_id = _championnatChoisi.ChampionnatPays;

                equipeid = _equipebloquee;
            }
            else
            {
                //liste des pays où il y a au moins un championnat jouable
                //utilisé pour créer la map
                foreach (Pays userCountry in nationsInTheWorld)
                {
                    // A country counts only if one of its championships is flagged playable and is
                    // also allowed by the game-version authorisations.
                    List<CompetitionClub> liste_championnats_par_pays_tempo = CompetitionsClubs_SVC.RechercherChampionnatParPays(userCountry.Id).Where(u => u.CetteCompetitionPeutElleEtreJouable && Options_Memoire.AutorisationsVersionsDuJeu.EstCeQueCetteCompetitionEstJouable(u.Id)).ToList();
                    if (liste_championnats_par_pays_tempo.Count > 0)
                    {
                        listePaysJouables.Add(userCountry.Id);
                        listePaysCoupeJouable.Add(userCountry.Id);
                    }
                }
            }

            // The panel is stretched to fill its parent, initialised and filled, its validate
            // image is wired to valider_choix_equipe, and it is placed in tab 2.
            _competitionsJouablesUC = (Instantiate(GameController.This.Prefabs.PlayableCompetitions) as GameObject).GetComponent<PlayableCompetitionsController>();
            RectTransform rtrsf = (_competitionsJouablesUC.transform as RectTransform);
            rtrsf.anchorMin = new Vector2(0, 0);
            rtrsf.anchorMax = new Vector2(1, 1);
            rtrsf.pivot = new Vector2(0.5f, 0.5f);
            rtrsf.offsetMax = new Vector2(0, 0);
            rtrsf.offsetMin = new Vector2(0, 0);
            _competitionsJouablesUC.Init(true);
            _competitionsJouablesUC.Remplir();
            _competitionsJouablesUC.image_valider.LeftClick = valider_choix_equipe;
            _competitionsJouablesUC.transform.SetParent(tabControl1.TabObjects[2].TabContent.transform, false);

            // Collects the country of each national team returned for these arguments.
            EquipesNationales_SVC.RechercherToutesLesEquipesNationales(100, true).ForEach(u =>
            {
                listePaysCompetitionNationale.Add(u.PaysId);
            });

            // Trace: club countries {1,2} and national countries {2,3} give listePaysJouables
            // {1,2,3} after Distinct, and listePaysCompetitionNationale {3} after Except; AddRange
            // runs before Except so all national countries stay playable.
            listePaysJouables.AddRange(listePaysCompetitionNationale);


            listePaysCompetitionNationale = listePaysCompetitionNationale.Except(listePaysCoupeJouable).ToList();

            listePaysJouables = listePaysJouables.Distinct().ToList();

            // The popup starts hidden under this page; Init receives whether the club is locked,
            // and its two callbacks report a new choice or a close request.
            selection_uc = (Instantiate(GameController.This.Prefabs.SelectionTeamNewCareer) as GameObject).GetComponent<TeamSelectionController>();
            selection_uc.Init(_equipebloquee > 0);
            selection_uc.Remplir();
            selection_uc.gameObject.SetActive(false);
            selection_uc.transform.SetParent(transform, false);
            selection_uc.NouveauChoixEquipe = NouveauChoixEquipeRealise;
            selection_uc.DemandeFermeturePopup = FermeturePopupCarte;

            //set map country status
            foreach (CountryController countryController in MapsWorld.ListCountriesMap)
            {
                if (listePaysCompetitionNationale.Contains(countryController.PaysObjet.Id))
                {
                    countryController.SetState(StateCountry.Yellow);
                    countryController.LeftClick = ElementCarteClique;
                    countryController.Tag = countryController.PaysObjet;
                    continue;
                }

                if (listePaysCoupeJouable.Contains(countryController.PaysObjet.Id))
                {
                    countryController.SetState(StateCountry.Green);
                    countryController.LeftClick = ElementCarteClique;
                    countryController.Tag = countryController.PaysObjet;
                    continue;
                }

                countryController.SetState(StateCountry.Disabled);
                countryController.MouseEnter = null;
                countryController.MouseLeave = null;
            }

            // Each cancel link replaces the "#link" placeholder with localised cancel text bound
            // to the matching reset handler.
            List<AffichageDesHyperlinks> luh = new List<AffichageDesHyperlinks>();
            luh.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("NEWSYS_ANNULER"), hyperlinkClub_MouseDown));

            textboxAnnulerChoixEquipeClub.GetXamlHyperlink("#link", luh);

            List<AffichageDesHyperlinks> luh1 = new List<AffichageDesHyperlinks>();
            luh1.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("NEWSYS_ANNULER"), hyperlinkNational_MouseDown));

            textboxAnnulerChoixEquipeNationale.GetXamlHyperlink("#link", luh1);


            editeur_avatar.RafraichirAvatar();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }


    /// <summary>
    /// The saved state is ignored and the page is refilled through Remplir.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        Remplir();
    }

    public StateUserControl GetState()
    {
        return new StateUserControl();
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    /// <summary>
    /// Clears the club id in all three places it is held, so validation and the next popup opening
    /// both see no club.
    /// </summary>
    void hyperlinkClub_MouseDown(RectTransform rectTransform, System.Object controller, System.Object tag)
    {
        this.id_equipe_choisie = 0;
        equipeid = 0;
        selection_uc.equipeid = 0;
        textboxEquipeChoisieChoix.Text = (LibLOCA.Localisation.GetStringFromResources("ENTRAINEMENT_AUCUNE"));
        imageLogoClub.gameObject.SetActive(false);
        textboxAnnulerChoixEquipeClub.gameObject.SetActive(false);
    }


    /// <summary>
    /// Same reset as the club link, for the national team.
    /// </summary>
    void hyperlinkNational_MouseDown(RectTransform rectTransform, System.Object controller, System.Object tag)
    {
        id_equipe_nationale_choisie = 0;
        equipeIdNationale = 0;
        selection_uc.equipeIdNationale = 0;
        textboxEquipeNationaleChoisieChoix.Text = (LibLOCA.Localisation.GetStringFromResources("ENTRAINEMENT_AUCUNE"));
        imageLogoNational.gameObject.SetActive(false);
        textboxAnnulerChoixEquipeNationale.gameObject.SetActive(false);
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    /// <summary>
    /// The selected index doubles as the sex byte; hair and beard choices are rebuilt for it, and
    /// when it matches the stored profile the profile's looks are restored, with the beard forced
    /// to 0 for any sex other than 0.
    /// </summary>
    public void comboBox_sexe_SelectionChanged(ComboBox combox, ComboBox.OptionData item)
    {
        try
        {

            if (comboBox_sexe.SelectedIndex > -1)
            {
                byte tmp = (byte)comboBox_sexe.SelectedIndex;
                if (editeur_avatar != null)
                {
                    editeur_avatar.RafraichirLesTypesDeCoiffuresEtDeBarbe(tmp);
                    if (profilACharger != null)
                    {
                        if (profilACharger.Sexe == tmp)
                        {
                            editeur_avatar.TypeBarbeChoisie = tmp == 0 ? profilACharger.TypeBarbe : (byte)0;
                            editeur_avatar.TypeCoiffureChoisie = profilACharger.TypeCoiffure;
                            editeur_avatar.CouleurCheveuxChoisie = profilACharger.CouleurCheveux;
                            editeur_avatar.CouleurPeauChoisie = profilACharger.CouleurDePeau;
                        }
                    }
                }

                // Nationality labels depend on sex, so the nationality combo is rebuilt.
                RefreshComboboxNationalities();
            }
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Rebuilds the nationality combo labelled for the selected sex, keeping the current index; on
    /// the first call nothing is selected, so a random index in [0, Count) is chosen. Items are
    /// tagged with their Pays object.
    /// </summary>
    private void RefreshComboboxNationalities()
    {
        if (_listeNationalites != null)
        {
            byte idsex = (byte)((comboBox_sexe.SelectedItem != null && comboBox_sexe.SelectedItem.Tag != null && comboBox_sexe.SelectedItem.Tag is byte) ? (byte)comboBox_sexe.SelectedItem.Tag : 0);
            int indexRandom = comboBox_nationalite.SelectedIndex != -1 ? comboBox_nationalite.SelectedIndex : Partie_Memoire.random.Next(0, _listeNationalites.Count);
            string[] selectableCountries = new string[_listeNationalites.Count];


            int i2 = 0;
            List<ComboBox.OptionData> country = new List<ComboBox.OptionData>();
            comboBox_nationalite.ClearItems();
            foreach (Pays userPays in _listeNationalites)
            {
                country.Add(new ComboBox.OptionData(userPays.RechercherNationalite(idsex), LibTRANSVERSE.Helper.ImageExtensions.LoadImage(Pays_SVC.GetDrapeauLink(userPays)), userPays) { isSelected = i2 == indexRandom });
                selectableCountries[i2] = userPays.RechercherNationalite(idsex);
                i2++;
            }
            comboBox_nationalite.AddItems(country);
        }
    }

    /// <summary>
    /// Button 1 : Personal informations
    /// </summary>
    public void button1_Click()
    {
        tabControl1.SelectTab(1);
    }

    /// <summary>
    /// Button 2 : teams, nationalism and managerial style
    /// </summary>
    public void button2_Click()
    {
        tabControl1.SelectTab(2);

        if (tabControl1.TabObjects.Length == 2)
        {
            valider_choix_equipe(null, null, null);
        }
    }

    public void tabControl1_SelectionChanged(int index)
    {
        // Passes the latest championship and club chosen on the map to the panel before its tree
        // is rebuilt.
        if (tabControl1.SelectedIndex == 2 && FormerIndex != tabControl1.SelectedIndex)
        {
            _competitionsJouablesUC.SetCompetitionChoisie(_championnatChoisi, equipeid);
            _competitionsJouablesUC.RemplirTreeView();
        }
        FormerIndex = tabControl1.SelectedIndex;
    }

    /// <summary>
    /// Validate the chosen teams and create the new game with the new coach
    /// </summary>
    private void routineChoixEquipe(object sender, DoWorkEventArgs e)
    {
        try
        {

            // Exceptions are logged here, and the completed handler still runs. It switches to the
            // game view only when creation succeeded.
            BackgroundWorker worker = sender as BackgroundWorker;

            // The worker is passed so the service can report progress, which GameController's
            // handler displays; the game start date is looked up again here.
            NouvellePartie_SVC.ValiderLeChoixDeLEquipe(worker, nom_coach, prenom_coach, jour_naissance, mois_naissance, annee_naissance, sexe_coach, id_equipe_choisie, id_equipe_nationale_choisie, NouvellePartie_SVC.RechercherDateDebutPartie(), nationalite_coach, _listeCheckBoxUtilisable, editeur_avatar.TypeCoiffureChoisie, editeur_avatar.CouleurCheveuxChoisie, editeur_avatar.TypeBarbeChoisie, editeur_avatar.CouleurPeauChoisie);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            // Rethrowing lets BackgroundWorker hand the exception to ChooseTeamCompleted as
            // e.Error.
            throw;
        }
    }

    /// <summary>
    /// Validates the whole form and, when every check passes, starts game creation; each failed
    /// check shows a single popup and stops.
    /// </summary>
    private void valider_choix_equipe(RectTransform transform, object controller, object tag)
    {
        try
        {
            //check teams
            id_equipe_choisie = equipeid;
            id_equipe_nationale_choisie = equipeIdNationale;
            int id_pays = PaysId;

            //Histoire de se poser aucune question sur les valeurs
            nom_coach = textBox_nom.Text;
            prenom_coach = textBox_prenom.Text;
            jour_naissance = 0;
            mois_naissance = 0;
            annee_naissance = 0;
            nationalite_coach = 0;
            _listeCheckBoxUtilisable = new List<Tuple<int, byte>>();

            // Every competition in the panel, checked or not, is added with each of its associated
            // competitions sharing its simulation type; competition 10 with associates 11 and 12
            // and type 1 gives (10,1), (11,1), (12,1).
            for (int i2 = 0; i2 < _competitionsJouablesUC._Data.Count; i2++)
            {
                _listeCheckBoxUtilisable.Add(new Tuple<int, byte>(_competitionsJouablesUC._Data[i2].CurrentCompetition.Id, _competitionsJouablesUC._Data[i2].TypeSimulation));

                for (int i3 = 0; i3 < _competitionsJouablesUC._Data[i2].CurrentCompetition.CompetitionsAssociees.Count; i3++)
                {
                    _listeCheckBoxUtilisable.Add(new Tuple<int, byte>(_competitionsJouablesUC._Data[i2].CurrentCompetition.CompetitionsAssociees[i3].IdCompetition, _competitionsJouablesUC._Data[i2].TypeSimulation));
                }
            }

            // A combo with nothing selected leaves its part at 0, which the DateTime check below
            // rejects.
            if (comboBox_jour_naissance.SelectedIndex > -1)
            {
                jour_naissance = Convert.ToInt32(comboBox_jour_naissance.SelectedItem.Tag);
            }
            if (comboBox_mois_naissance.SelectedIndex > -1)
            {
                mois_naissance = Convert.ToInt32(comboBox_mois_naissance.SelectedItem.Tag);
            }
            if (comboBox_annee_naissance.SelectedIndex > -1)
            {
                annee_naissance = Convert.ToInt32(comboBox_annee_naissance.SelectedItem.Tag);
            }
            bool valide = true;
            try
            {
                // The constructor throws for impossible dates such as 31 February or any 0 part,
                // which marks the form invalid.
                DateTime d = new DateTime(annee_naissance, mois_naissance, jour_naissance);
            }
            catch { valide = false; }
            // At least one team is required; then both names, a valid date and a nationality must
            // be present.
            if (id_equipe_choisie > 0 || id_equipe_nationale_choisie > 0)
            {
                if (nom_coach.Length > 0 && prenom_coach.Length > 0 && valide && comboBox_nationalite.SelectedIndex > -1)
                {
                    // The combo index maps directly into _listeNationalites because the combo was
                    // built from it in order.
                    nationalite_coach = _listeNationalites[comboBox_nationalite.SelectedIndex].Id;
                    sexe_coach = (byte)comboBox_sexe.SelectedIndex;

                    // At least one checked competition is required before anything is sent or
                    // started.
                    int count = _competitionsJouablesUC._Data.Where(u => u.IsChecked).Count();
                    if (count == 0)
                    {
                        GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("NEW_PARTIE_AT_LEAST_ONE_CHAMPIONSHIP"), Localisation.GetStringFromResources("POPUP_INFO"), null, null, true, true);
                        valide = false;
                        return;
                    }

                    if (valide)
                    {
                        // The main grid is disabled and the metric and online-creation calls go
                        // out before the worker starts; ChooseTeamCompleted re-enables the grid.
                        GameController.This.EnableGridPrincipale(false);
                        Metrics_SVC.EnvoyerUneMetricALaCreationDePartie(id_equipe_choisie, _equipebloquee != 0, _championnat_id, PaysId, database_name);
                        OnlineStandings_SVC.CreerUnePartie(true, Partie_Memoire.info_db, id_equipe_choisie, _championnat_id, id_equipe_nationale_choisie, string.Empty);
                        try
                        {
                            GameController.This.PartieAvancement.SetTitre(LibLOCA.Localisation.GetStringFromResources("CHARGEMENT_PARTIE"));
                            GameController.This.PartieAvancement.AfficherAvancement(false, false, 0, 100, true, false, true);

                            // Progress reports are routed to GameController's day-simulation
                            // progress handler.
                            _threadChoixEquipe = new BackgroundWorker();
                            _threadChoixEquipe.DoWork += new DoWorkEventHandler(routineChoixEquipe);
                            _threadChoixEquipe.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ChooseTeamCompleted);
                            _threadChoixEquipe.ProgressChanged += GameController.This._simulationJours_ProgressChanged;
                            _threadChoixEquipe.WorkerReportsProgress = true;

                            _threadChoixEquipe.RunWorkerAsync();
                        }
                        catch (Exception ex)
                        {
                            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                        }
                    }
                }
                else
                {
                    GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("POPUP_CHAMP_VIDE"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
                }
            }
            else if (id_equipe_choisie == 0 && id_equipe_nationale_choisie == 0)
            {
                // Neither a club nor a national team was chosen.
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("NEWPARTIE_0_EQUIPE"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
            }
            else
            {
                {
                    GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("POPUP_CHAMP_VIDE"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
                }
            }
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Runs when the worker ends, with or without an error: the progress display is hidden and the
    /// grid re-enabled, and the game view opens only when no error was raised.
    /// </summary>
    private void ChooseTeamCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        GameController.This.PartieAvancement.CacherAvancement(true);
        GameController.This.EnableGridPrincipale(true);
        if (e.Error == null)
        {
            GameController.This.change_design_to_game(true);
        }
    }

    public override string ToString()
    {
        // Fixed identifier for this page.
        return "choisir_equipe";
    }

    #region "Events for the map and the panel"

    /// <summary>
    /// Only yellow and green countries had this handler attached in Remplir, and their Tag holds
    /// the Pays. Current ids are copied into the popup first so it opens showing the existing
    /// choices.
    /// </summary>
    private void ElementCarteClique(RectTransform rectTransform, System.Object controller, System.Object tag)
    {
        Pays countrySelected = (Pays)tag;

        selection_uc.equipeid = equipeid;
        selection_uc.equipeIdNationale = equipeIdNationale;

        selection_uc.ModifierContenu(countrySelected);
        GameController.This.HideBackgroundPopup(false);
        GameController.This.AddWindowOver(selection_uc.gameObject, selection_uc, false, true, false);
    }

    /// <summary>
    /// Puts the popup back under this page and hides it, ready for the next country click.
    /// </summary>
    private void FermeturePopupCarte(RectTransform rectTransform, System.Object controller, System.Object tag)
    {
        selection_uc.transform.SetParent(transform, false);
        selection_uc.gameObject.SetActive(false);
        GameController.This.HideBackgroundPopup(true);
    }

    private void NouveauChoixEquipeRealise(RectTransform rectTransform, System.Object controller, System.Object tag)
    {
        try
        {
            // The club changes only when not locked and the popup holds a new positive id; its
            // championship is copied too, for the competitions panel and the creation calls.
            if (_equipebloquee == 0 && selection_uc.equipeid != equipeid && selection_uc.equipeid > 0)
            {
                equipeid = selection_uc.equipeid;
                EquipeClub ec = EquipesClubs_SVC.RechercherEquipeParId(equipeid);
                textboxEquipeChoisieChoix.Text = ec.NomCourtEquipe;

                string logolink = Equipes_SVC.GetLinkLogo(ec);
                if (System.IO.File.Exists(logolink))
                {
                    imageLogoClub.SetDefaultSizeLogo(Styles.LogoSize.Normal);
                    imageLogoClub.SetPath(logolink);
                    imageLogoClub.gameObject.SetActive(true);
                    // The cancel link appears only together with the logo, so a club without a
                    // logo file cannot be cleared through it.
                    textboxAnnulerChoixEquipeClub.gameObject.SetActive(true);
                }
                else
                {
                    imageLogoClub.gameObject.SetActive(false);
                    textboxAnnulerChoixEquipeClub.gameObject.SetActive(false);
                }
                _championnat_id = selection_uc._championnat_id;
                _championnatChoisi = selection_uc._championnatChoisi;
            }
            // Unlike the club, the national team is updated even when the club is locked.
            if (selection_uc.equipeIdNationale != equipeIdNationale && selection_uc.equipeIdNationale > 0)
            {
                equipeIdNationale = selection_uc.equipeIdNationale;
                EquipeNationale en = EquipesNationales_SVC.RechercherEquipeNationaleParId(equipeIdNationale);
                textboxEquipeNationaleChoisieChoix.Text = en.NomCourtEquipe;

                string logolink = Equipes_SVC.GetLinkLogo(en);
                if (System.IO.File.Exists(logolink))
                {
                    imageLogoNational.SetDefaultSizeLogo(Styles.LogoSize.Normal);
                    imageLogoNational.SetPath(logolink);
                    imageLogoNational.gameObject.SetActive(true);
                    textboxAnnulerChoixEquipeNationale.gameObject.SetActive(true);

                }
                else
                {
                    imageLogoNational.gameObject.SetActive(false);
                    textboxAnnulerChoixEquipeNationale.gameObject.SetActive(false);
                }
            }
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion

}
