/*
 * Drives the left-hand player panel: given a player id, it loads the player through the service
 * layer and fills name, flags, photo, position line, birth line, team and contract lines,
 * retirement wish, injury state, an attribute bar chart and morale. It then sizes the photo and
 * chart to the screen height. Remplir is the entry point; it sets the gendered key suffix, then
 * button texts and menus, then the data, then sizing, then button tags, in that order. The
 * Interagir and Comparer combo boxes, and the right-click list from
 * RemplirContextMenuClicDroitJoueur, hold option items whose tags carry player or team ids and
 * whose handlers are static methods here. Those handlers change game state through the services
 * and, when the static BlocJoueur still shows the same player, rebuild its Interagir menu so
 * labels follow the new state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.UIElements;
using LibCONSTANTES.Joueurs;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Regles;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Geographie;
using LibMETIER.Humains;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Scouting;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Devises;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Humains;
using LibSVC.Joueurs;
using LibSVC.Joueurs.ManifestationInterets;
using LibSVC.Recompenses;
using LibSVC.Scouting;
using LibSVC.Statistiques;
using LibSVC.Tactiques;
using LibTRANSVERSE.Helper;
using UnityEngine.UI;
using LibCONSTANTES.Competitions;

/// <summary>
/// Each Remplir call makes the calling instance the static BlocJoueur, which the static menu
/// handlers use to reach a panel they have no reference to.
/// </summary>
public class LeftComponentPlayerController : MonoBehaviour
{

    #region Variable & Références

    private const string nomClasse = "Bloc_Joueur_UC";
    #region elements graphiques

    /// <summary>
    /// Awake attaches gridContentRefreshed to this grid's LayoutRefreshed event, so every relayout
    /// of the info grid resizes the flag and sex icons to the current name height.
    /// </summary>
    public ExtendedGrid grid_infos = null;
    public ExtendedGrid grid_boutons = null;

    /// <summary>
    /// image_pays always gets the first nationality's flag, image_pays_2 is activated only when a
    /// second nationality above zero exists, and img_sexe shows the icon returned by
    /// RechercherLienSexe.
    /// </summary>
    public ExtendedImageController image_pays = null;
    public ExtendedImageController image_pays_2 = null;
    public ExtendedImageController img_sexe = null;
    public ExtendedTextController textblock_nom_joueur = null;

    /// <summary>
    /// photo is sized per screen-height band in ModifierLaTailleEnFonctionDeLaResolution;
    /// chartStats holds the four attribute bars rebuilt on each fill by RemplirGraphique.
    /// </summary>
    public ExtendedImageController photo = null;
    public BarChartController chartStats = null;

    /// <summary>
    /// textblock_equipe and textblock_cursus receive hyperlink markup through GetXamlHyperlink,
    /// while the position and birth lines are plain text built by concatenation.
    /// </summary>
    public ExtendedTextController textblock_poste_taille = null;
    public ExtendedTextController textblock_naissance = null;
    public ExtendedTextController textblock_equipe = null;
    public ExtendedTextController textblock_cursus = null;

    /// <summary>
    /// etat_joueur is shown only for a player whose Blesse value is not zero, and it is the one
    /// reference null-checked before use in TextblockMoodDimensionChanged.
    /// </summary>
    public StatePlayerController etat_joueur = null;
    public ExtendedImageController image_humeur = null;
    public ExtendedTextController textblock_humeur = null;
    public ExtendedTextController textblock_retraite = null;

    /// <summary>
    /// Each separation object used below is switched on and off together with the text line it sits
    /// next to, so a hidden line does not leave its divider visible.
    /// </summary>
    public GameObject separation_photo = null;
    public GameObject separation_poste_taille = null;
    public GameObject separation_naissance = null;
    public GameObject separation_equipe = null;
    public GameObject separation_cursus = null;
    public GameObject separation_quotas = null;
    public GameObject separation_retraite = null;

    /// <summary>
    /// The six ExtendedButtons open player pages through GameController.This handlers wired in
    /// Awake; AfficherLesBoutonsSelonLeJoueur stores the player id in their Tag, and
    /// SelectionnerLeBoutonDeLaPageAffichee highlights the one matching the open page.
    /// </summary>
    public ExtendedButton bouton_fiche_joueur = null;
    public ExtendedButton bouton_derniers_matchs = null;
    public ExtendedButton bouton_statistiques = null;
    public ExtendedButton bouton_records = null;
    /// <summary>
    /// bouton_comparer lists comparison targets and is enabled only while it holds at least one
    /// option.
    /// </summary>
    public ComboBox bouton_comparer = null;
    public ExtendedButton bouton_carriere = null;
    public ExtendedButton bouton_recompenses = null;

    /// <summary>
    /// bouton_interagir lists the actions from RemplirContextMenuInteragir and is rebuilt by
    /// RemplirContexteMenuInteragir whenever a static handler changes the shown player's state.
    /// </summary>
    public ComboBox bouton_interagir = null;
    #endregion

    #region variables locales

    /// <summary>
    /// Holds the id last passed to Update(int); the static handlers compare it with the id they
    /// acted on to decide whether BlocJoueur's menu needs rebuilding. Calling Remplir directly does
    /// not change it.
    /// </summary>
    private int _idJoueur;
    /// <summary>
    /// Static so the static click handlers, which run without an instance, can refresh the panel;
    /// it stays null until the first Remplir and then points to the most recently filled instance.
    /// </summary>
    private static LeftComponentPlayerController BlocJoueur;
    /// <summary>
    /// Sex-dependent suffix from Design_SVC.RechercherStringSexe that is appended to localisation
    /// keys so the gendered variant of each text is fetched; Remplir sets it before any key is
    /// built.
    /// </summary>
    private string femme = string.Empty;
    #endregion
    #endregion


    #region Constructeur

    /// <summary>
    /// Runs once per instance and dereferences GameController.This and every button, grid and text
    /// field without checks, so the game controller and all these references must exist before this
    /// component awakes; a missing one throws here and the wiring after it is not done.
    /// </summary>
    private void Awake()
    {
        _idJoueur = 0;

        //remplir les évènements des boutons
        bouton_fiche_joueur.LeftClick += new ClickEventHyperlink(GameController.This.afficher_joueur_detail_Hyperlink);
        // These are the same GameController handlers that the right-click list uses with the
        // player id as tag, so the panel buttons and the context menu open the same pages.
        bouton_records.LeftClick += new ClickEventHyperlink(GameController.This.afficher_records_joueur);
        bouton_recompenses.LeftClick += new ClickEventHyperlink(GameController.This.afficher_recompenses_joueur);
        bouton_carriere.LeftClick += new ClickEventHyperlink(GameController.This.afficher_carriere_joueur);
        bouton_derniers_matchs.LeftClick += new ClickEventHyperlink(GameController.This.afficher_derniers_matchs);
        bouton_statistiques.LeftClick += new ClickEventHyperlink(GameController.This.afficher_statistiques_detaillees);

        // Icon sizes depend on the name text height, which is only final after layout, so sizing
        // runs from this callback rather than inside Remplir.
        grid_infos.LayoutRefreshed.AddListener(gridContentRefreshed);
        // The mood icon and injury indicator are resized from the mood text's height every time
        // that text changes dimensions.
        textblock_humeur.OnDimensionChanged = TextblockMoodDimensionChanged;

    }

    /// <summary>
    /// Sizes both flags and the sex icon from the player name height plus 3 units, passing each
    /// icon's current rect, a width limit of 25 and that target height to
    /// ImageExtensions.GetBestRatioForImage. For example, a name 22 units high gives a target
    /// height of 25. Inactive icons are skipped, so a hidden second flag keeps its previous size
    /// until it is active at a later relayout.
    /// </summary>
    private void gridContentRefreshed(ExtendedGrid arg0)
    {
        var targetHeight = (textblock_nom_joueur.transform as RectTransform).rect.height + 3;

        if (image_pays.gameObject.activeInHierarchy)
        {
            var rt = image_pays.transform as RectTransform;
            var rect = rt.rect;
            rt.sizeDelta = ImageExtensions.GetBestRatioForImage(rect.width, rect.height, 25, targetHeight);
        }

        if (image_pays_2.gameObject.activeInHierarchy)
        {
            var rt = image_pays_2.transform as RectTransform;
            var rect = rt.rect;
            rt.sizeDelta = ImageExtensions.GetBestRatioForImage(rect.width, rect.height, 25, targetHeight);
        }

        if (img_sexe.gameObject.activeInHierarchy)
        {
            var rt = img_sexe.transform as RectTransform;
            var rect = rt.rect;
            rt.sizeDelta = ImageExtensions.GetBestRatioForImage(rect.width, rect.height, 25, targetHeight);
        }
    }

    /// <summary>
    /// Gives the mood icon a wanted width of 25 and a height of the mood text height plus 3, then
    /// the injury indicator the same box; a text 18 units high gives 25 by 21. The icon is resized
    /// only when both the text and the icon are active in the hierarchy, and etat_joueur only when
    /// it exists and is active.
    /// </summary>
    private void TextblockMoodDimensionChanged(ExtendedTextController text)
    {
        var targetHeight = (textblock_humeur.transform as RectTransform).rect.height + 3;

        if (textblock_humeur.gameObject.activeInHierarchy && image_humeur.gameObject.activeInHierarchy)
        {
            image_humeur.WantedHeight = targetHeight;
            image_humeur.WantedWidth = 25;
            image_humeur.RefreshSize();
        }

        if (etat_joueur != null && etat_joueur.gameObject.activeInHierarchy)
        {
            etat_joueur.SetwantedSize(25, targetHeight);
        }
    }

    #endregion

    #region Mono
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region Accesseurs

    /// <summary>
    /// Takes a parameter, so Unity does not call it as the per-frame Update message; it is the
    /// public way to show a player. _idJoueur is stored after Remplir, so it is updated even when
    /// the fill logs an exception, and it is also updated for ids of zero or below, which Remplir
    /// ignores.
    /// </summary>
    public void Update(int id_joueur)
    {
        Remplir(id_joueur);
        _idJoueur = id_joueur;
    }

    /// <summary>
    /// met en surbrillance le bouton de l'écran affichée
    /// </summary>
    /// <param name="uc"></param>
    public void SelectionnerLeBoutonDeLaPageAffichee(MonoBehaviour uc)
    {

        // All six are cleared first so at most one stays highlighted; a page of another type
        // leaves none selected.
        bouton_fiche_joueur.IsSelected = false;
        bouton_statistiques.IsSelected = false;
        bouton_records.IsSelected = false;
        bouton_recompenses.IsSelected = false;
        bouton_carriere.IsSelected = false;
        bouton_derniers_matchs.IsSelected = false;

        // The type test runs on the IPageBPM component found on uc's GameObject, not on uc itself;
        // when there is none, every is test below is false and no button is highlighted.
        IPageBPM _pageAffiche = uc.GetComponent<IPageBPM>();

        if (_pageAffiche is PlayerDetailsController)
        {
            bouton_fiche_joueur.IsSelected = true;
        }
        else if (_pageAffiche is PlayerRecordsController)
        {
            bouton_records.IsSelected = true;

        }
        else if (_pageAffiche is CareerPlayerController)
        {
            bouton_carriere.IsSelected = true;

        }
        else if (_pageAffiche is PlayerAwardsController)
        {
            bouton_recompenses.IsSelected = true;

        }
        else if (_pageAffiche is LastGamesPlayerController)
        {
            bouton_derniers_matchs.IsSelected = true;

        }
        else if (_pageAffiche is PlayerDetailedStatisticsController)
        {
            bouton_statistiques.IsSelected = true;

        }

    }

    #region remplir

    /// <summary>
    /// Remplir le Bloc joueur avec les informations du Joueur.
    /// </summary>
    /// <param name="id_joueur">Identifiant du joueur à afficher</param>
    public void Remplir(int id_joueur)
    {
        // An exception here is logged through Monitoring with the class and method name and is not
        // rethrown, so the panel can be left with only part of the new player shown.
        try
        {
            // Assigned even when id_joueur is not positive, so every call makes this instance the
            // target of the static handlers' refreshes.
            BlocJoueur = this;

            // Ids of zero or below skip the whole fill and leave the previous player's content on
            // screen.
            if (id_joueur > 0)
            {
                // The WaitCursor is disposed when the block ends, including when an exception
                // leaves it.
                using (new WaitCursor())
                {
                    // A null player makes the following line throw; the catch below logs it and
                    // none of the fill steps run.
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);

                    // Must come first, since InitialiserLaLocalisation, RemplirInfosJoueur and the
                    // menus built from it all append femme to their keys.
                    femme = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                    // Each step called from here catches and logs its own exceptions, so a failure
                    // inside one does not stop the steps after it.
                    InitialiserLaLocalisation(joueur);

                    RemplirInfosJoueur(joueur);

                    // Runs after the data fill because it decides whether the birth and cursus
                    // lines are visible from the Text just written, and on short screens hides
                    // them again.
                    ModifierLaTailleEnFonctionDeLaResolution();

                    // Tags are set last; they only carry the id, so their position does not affect
                    // the texts or the enablement set earlier.
                    AfficherLesBoutonsSelonLeJoueur(joueur);
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }



    /// <summary>
    /// Mettre en mémoire les infos concernant le joueur (nom, photo, pays, etat civil, humeur)
    /// </summary>
    /// <param name="player"></param>
    private void RemplirInfosJoueur(Joueur player)
    {
        // A single try covers the whole method, so an exception partway through stops the
        // remaining fields and leaves them with the previous player's values.
        try
        {
            // Names longer than 15 characters fall back to NomCourt: a 16-character full name
            // shows the short name, while a 15-character one is shown whole.
            textblock_nom_joueur.Text = player.EtatCivil.NomComplet.Length > 15 ? player.EtatCivil.NomCourt : player.EtatCivil.NomComplet;

            photo.SetPath(Joueurs_SVC.RechercherLienPhoto(player));
            image_pays.SetPath(Pays_SVC.GetDrapeauLink(player.EtatCivil.Nationalite));

            // A second nationality above zero activates and fills image_pays_2; otherwise the
            // object is hidden so the previous player's second flag does not stay on screen.
            if (player.EtatCivil.Nationalite_bis > 0)
            {
                image_pays_2.gameObject.SetActive(true);
                image_pays_2.SetPath(Pays_SVC.GetDrapeauLink(player.EtatCivil.Nationalite_bis));
            }
            else
            {
                image_pays_2.gameObject.SetActive(false);
            }
            img_sexe.SetPath(Joueurs_SVC.RechercherLienSexe(player.EtatCivil.Sexe));

            // The three parts are joined with " - "; the height is cast to int before formatting,
            // so any fractional part is dropped rather than rounded.
            textblock_poste_taille.Text = Joueurs_SVC.GetPosteTextuelString(player.Aptitudes, player.EtatCivil.Sexe);
            textblock_poste_taille.Text += " - " + Joueurs_SVC.GetTailleString((int)player.EtatCivil.Taille, false);
            textblock_poste_taille.Text += " - " + Joueurs_SVC.RechercherLePoidsDuJoueurStr(player.EtatCivil.Poids);

            // The birth line is the gendered DATE_NAISSANCE_NE label, the date in the current
            // culture's short "d" format, and the age followed by GENERAL_ANS in parentheses.
            textblock_naissance.Text = Localisation.GetStringFromResources("DATE_NAISSANCE_NE" + femme) + " " + player.EtatCivil.DateNaissance.ToString("d", Localisation.CurrentCulture);
            textblock_naissance.Text += " (" + player.EtatCivil.Age + " " + Localisation.GetStringFromResources("GENERAL_ANS") + ")";


            // City and region are appended only when the city id is positive and both lookups
            // return a value; a missing region still leaves the city.
            if (player.EtatCivil.IdVilleNaissance > 0)
            {
                Ville ville = Villes_SVC.RechercherVilleParId(player.EtatCivil.IdVilleNaissance);
                if (ville != null)
                {
                    textblock_naissance.Text += " " + Localisation.GetStringFromResources("DATE_NAISSANCE_A") + " " + ville.RechercherNomDeLaVille();
                    RegionDuPays region = Villes_SVC.RechercherLaRegionDeLaVille(ville);
                    if (region != null)
                    {
                        textblock_naissance.Text += ", " + region.Nom;
                    }
                }
            }

            // The cursus line and its separator start hidden and are shown again only for a
            // championship whose rules have a cursus.
            textblock_cursus.Text = string.Empty;
            textblock_cursus.gameObject.SetActive(false);
            separation_cursus.gameObject.SetActive(false);

            // chaine is the markup later given to GetXamlHyperlink; "#t1" in it is a placeholder
            // that the entries in hyperlinks_equipe map to a team link.
            string chaine = string.Empty;
            List<AffichageDesHyperlinks> hyperlinks_equipe = new List<AffichageDesHyperlinks>();

            // A player with a team gets the team placeholder and possibly a cursus line; a player
            // without one gets plain text, retired or free agent, and no team placeholder from
            // this branch.
            if (player.EtatCivil.IdEquipe > 0)
            {
                chaine += "#t1";
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", player.EtatCivil.IdEquipe, ref hyperlinks_equipe);


                // The cursus label is the championship's CleLocaCursus text, a colon, and the
                // stage name Cursus_SVC derives from the player's years completed in that
                // competition; "#c1" is registered as a link to the championship.
                Competition championnat = EquipesClubs_SVC.RechercherChampionnatFromIdDeLEquipe(player.EtatCivil.IdEquipe);
                if (championnat != null && championnat.Regles.AUnCursus)
                {
                    string lblCursus = Localisation.GetStringFromResources(championnat.Regles.CleLocaCursus) + Localisation.GetColon() + Cursus_SVC.RechercherLeNomEnFonctionDuNombreDAnnees(championnat.Id, player.RechercherLeCursusDuJoueurDansLaCompetition(championnat.Id, true).AnneesEffectuees);

                    List<AffichageDesHyperlinks> hyperlinkCursus = new List<AffichageDesHyperlinks>();
                    AffichageDesHyperlinks.AjouterUneCompetition("#c1", championnat, ref hyperlinkCursus, false, false);

                    textblock_cursus.GetXamlHyperlink(lblCursus, hyperlinkCursus);

                    textblock_cursus.gameObject.SetActive(true);
                    separation_cursus.gameObject.SetActive(true);
                }
            }
            else
            {
                // Only JoueurEtatRetraite.Retraite picks the gendered retired text; any other
                // retirement state shows the free-agent text.
                if (player.EtatCivil.Retraite == (byte)JoueurEtatRetraite.Retraite)
                {
                    chaine = Localisation.GetStringFromResources("JOUEUR_DETAIL_RETRAITE" + femme);
                }
                else
                {
                    chaine = Localisation.GetStringFromResources("TRANSFERT_AGENT_LIBRE");
                }
            }

            // A signed contract adds a second line after "<BR>" with "#d1" replaced by the
            // contract start date in short format; the club is looked up from the contract's team
            // id, not from the player's current team.
            ContratJoueur contratJoueur = Contrats_SVC.rechercherContratSigneJoueur(player.EtatCivil.IdJoueur);

            if (contratJoueur != null)
            {
                EquipeClub club = EquipesClubs_SVC.RechercherEquipeParId(contratJoueur.Id_equipe);
                // A contract with the current team shows the renewal text. For another team, a
                // signing club with TypeRecrutement 2 gives the youth-engagement text with an
                // extra "#j1" player link, and any other value the new-team text.
                if (contratJoueur.Id_equipe == player.EtatCivil.IdEquipe)
                {
                    chaine += "<BR>";
                    chaine += Localisation.GetStringFromResources("CONTRAT_SIGNATURE_RENEW" + femme).Replace("#d1", contratJoueur.DateDebutContrat.ToString("d", Localisation.CurrentCulture));


                    // Registers "#t1" for the contract's club with the extra true argument; for a
                    // renewal this is the same team as the earlier "#t1" entry.
                    AffichageDesHyperlinks.AjouterUneEquipe("#t1", club, ref hyperlinks_equipe, true);
                }
                else
                {
                    if (club.TypeRecrutement == 2)
                    {
                        chaine += "<BR>";
                        chaine += Localisation.GetStringFromResources("JOUEUR_DETAILS_ENGAGE_EQUIPE_JEUNE" + femme).Replace("#d1", contratJoueur.DateDebutContrat.ToString("d", Localisation.CurrentCulture));


                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", club, ref hyperlinks_equipe, true);
                        AffichageDesHyperlinks.AjouterUnJoueur("#j1", player, ref hyperlinks_equipe, true);
                    }
                    else
                    {
                        chaine += "<BR>";
                        chaine += Localisation.GetStringFromResources("CONTRAT_SIGNATURE_NOUVELLE_EQUIPE" + femme).Replace("#d1", contratJoueur.DateDebutContrat.ToString("d", Localisation.CurrentCulture));


                        AffichageDesHyperlinks.AjouterUneEquipe("#t1", club, ref hyperlinks_equipe, true);
                    }
                }
            }
            // Writes the assembled markup and all registered links in one call, after every branch
            // has appended its part.
            textblock_equipe.GetXamlHyperlink(chaine, hyperlinks_equipe);

            //on voit si le joueur à un désir de retraite
            Retraite desir = Retraite_SVC.RechercherLeDesirDeRetraiteDUnJoueur(player.EtatCivil.IdJoueur);
            // No wish hides the line and its separator. ChoixRetraite 1 and 2 show the
            // RETRAITE_JOUEUR_DEFINITIVE or RETRAITE_JOUEUR_HESITANT text and leave the separator
            // as it was; any other value hides both.
            if (desir != null)
            {
                textblock_retraite.gameObject.SetActive(true);
                switch (desir.ChoixRetraite)
                {
                    case 1: textblock_retraite.Text = Localisation.GetStringFromResources("RETRAITE_JOUEUR_DEFINITIVE" + femme); break;
                    case 2: textblock_retraite.Text = Localisation.GetStringFromResources("RETRAITE_JOUEUR_HESITANT" + femme); break;
                    default: textblock_retraite.gameObject.SetActive(false); separation_retraite.gameObject.SetActive(false); break;

                };
            }
            else
            {
                textblock_retraite.gameObject.SetActive(false);
                separation_retraite.gameObject.SetActive(false);
            }

            // Blesse 0 hides the injury indicator; any other value shows it and hands it the whole
            // player object.
            if (player.Blesse == 0)
            {
                etat_joueur.gameObject.SetActive(false);
            }
            else
            {
                etat_joueur.gameObject.SetActive(true);
                etat_joueur.ObjetJoueur = player;
            }

            // RemplirGraphique logs its own exceptions, so a chart failure does not stop the
            // morale fill that follows.
            RemplirGraphique(player);

            // Morale is divided by 100 to get the fraction RechercherCouleurDepuisPourcentage
            // takes; a morale of 60 gives 0.6.
            Color c = (player.EtatDuJoueur.GetMoralJoueur() / 100d).RechercherCouleurDepuisPourcentage();

            image_humeur.WantedWidth = 15;
            image_humeur.WantedWidth = 30;
            image_humeur.SetPath(EtatJoueurs_SVC.RechercherLIMageDuMoralDuJoueur(player));
            image_humeur.WantedWidth = 15;
            // The colour is applied as a tint on the icon image after its path is set.
            image_humeur.imageComponent.color = c;

            textblock_humeur.Text = EtatJoueurs_SVC.RechercherLeMoralDuJoueurSousFormeDeTexte(player);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }


    private void RemplirGraphique(Joueur joueur)
    {
        // Clears the chart, then adds four bars: attack, defence, mental and physical. Each bar's
        // value is the attribute average, its short label is the first three characters of the
        // localised name, and its colour comes from average / 20. For example, an attack average
        // of 15 gives 0.75. The full localised name and Color.clear are passed as well, and
        // RefreshGraph redraws once after all four are added.
        try
        {
            chartStats.ClearDatas();

            chartStats.AddData(new DataBarChart(System.Convert.ToSingle(joueur.Attributs.GetMoyenneAttaque()), Localisation.GetStringFromResources("JOUEUR_DETAIL_ATTAQUE").Substring(0, 3), (joueur.Attributs.GetMoyenneAttaque() / 20d).RechercherCouleurDepuisPourcentage(), Color.clear, Localisation.GetStringFromResources("JOUEUR_DETAIL_ATTAQUE")));
            chartStats.AddData(new DataBarChart(System.Convert.ToSingle(joueur.Attributs.GetMoyenneDefense()), Localisation.GetStringFromResources("JOUEUR_DETAIL_DEFENSE").Substring(0, 3), (joueur.Attributs.GetMoyenneDefense() / 20d).RechercherCouleurDepuisPourcentage(), Color.clear, Localisation.GetStringFromResources("JOUEUR_DETAIL_DEFENSE")));
            chartStats.AddData(new DataBarChart(System.Convert.ToSingle(joueur.Attributs.GetMoyenneMental()), Localisation.GetStringFromResources("JOUEUR_DETAIL_MENTAL").Substring(0, 3), (joueur.Attributs.GetMoyenneMental() / 20d).RechercherCouleurDepuisPourcentage(), Color.clear, Localisation.GetStringFromResources("JOUEUR_DETAIL_MENTAL")));
            chartStats.AddData(new DataBarChart(System.Convert.ToSingle(joueur.Attributs.GetMoyennePhysique()), Localisation.GetStringFromResources("JOUEUR_DETAIL_PHYSIQUE").Substring(0, 3), (joueur.Attributs.GetMoyennePhysique() / 20d).RechercherCouleurDepuisPourcentage(), Color.clear, Localisation.GetStringFromResources("JOUEUR_DETAIL_PHYSIQUE")));

            chartStats.RefreshGraph();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void InitialiserLaLocalisation(Joueur joueur)
    {
        try
        {
            // The sheet button's key carries femme for the gendered wording; the other texts use
            // fixed keys.
            bouton_fiche_joueur.SetText(Localisation.GetStringFromResources("LISTE_FICHE" + femme));
            bouton_statistiques.SetText(Localisation.GetStringFromResources("BOUTON_STATISTIQUES_DETAILLEES"));
            bouton_interagir.Text = Localisation.GetStringFromResources("BOUTON_INTERAGIR");
            bouton_comparer.Text = Localisation.GetStringFromResources("COMPARAISON_BUTTON_COMPARER_AVEC");
            bouton_records.SetText(Localisation.GetStringFromResources("JOUEUR_DETAILS_RECORDS"));
            bouton_carriere.SetText(Localisation.GetStringFromResources("JOUEUR_DETAIL_CARRIERE"));
            bouton_recompenses.SetText(Localisation.GetStringFromResources("JOUEUR_DETAIL_PALMARES"));
            bouton_derniers_matchs.SetText(Localisation.GetStringFromResources("STATISTIQUES_DERNIERS_MATCHS"));

            bool hasStat = Statistiques_SVC.EstCeQueLeJoueurADesStatistiques(joueur.EtatCivil.IdJoueur);
            bool hasReco = RecompensesJoueur_SVC.EstCeQueLeJoueurADejaEuUneRecompenseIndividuelle(joueur.EtatCivil.IdJoueur);

            // Enablement follows the service checks: awards need an individual award, detailed
            // statistics and last matches need current statistics, and career needs current or
            // archived statistics. RemplirContextMenuClicDroitJoueur applies the same rules to its
            // menu entries.
            bouton_recompenses.IsEnabled = hasReco;
            bouton_statistiques.IsEnabled = hasStat;
            bouton_derniers_matchs.IsEnabled = hasStat;
            bouton_carriere.IsEnabled = hasStat || StatistiquesArchivesJoueurs_SVC.EstCeQueLeJoueurADesStatistiquesArchivees(joueur.EtatCivil.IdJoueur);

            // Both combo menus are rebuilt for this player so their tags and labels match the new
            // player.
            RemplirContexteMenuInteragir(joueur);
            RemplirContexteMenuComparer(joueur);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void RemplirContexteMenuInteragir(LibMETIER.Joueurs.Joueur joueur)
    {
        // Public so the static handlers can refresh the panel through BlocJoueur after changing
        // the player's state; the old items are cleared first so entries are not duplicated.
        try
        {
            bouton_interagir.ClearItems();
            bouton_interagir.AddItems(RemplirContextMenuInteragir(joueur));
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion
    /// <summary>
    /// Affectuer l'action (sélectionner le joueur).
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="controller"></param>
    /// <param name="tag"></param>
    static void SelectionJoueur(RectTransform transform, object controller, object tag)
    {
        // Toggles whether the player is followed. The id comes from an OptionData whose Tag holds
        // it, or from a bare int tag; any other tag leaves the id at 0. When the click came from
        // an option, its text switches to the label for the new state, matching how
        // RemplirContextMenuInteragir labels the entry. The displayed page is refreshed last.
        try
        {
            // Like every menu handler below, this closes the right-click menu before changing any
            // state.
            GameController.This.HideRightClick(transform, controller, tag);
            int _idJoueur = 0;

            ComboBox.OptionData optionData = null;

            if (tag is ComboBox.OptionData)
            {
                optionData = (ComboBox.OptionData)tag;
                _idJoueur = Convert.ToInt32(optionData.Tag);
            }
            else if (tag is int)
            {
                _idJoueur = Convert.ToInt32(tag);
            }


            if (JoueursSuivis_SVC.isJoueurSuivi(_idJoueur))
            {
                JoueursSuivis_SVC.retirerJoueurSuivi(_idJoueur);

                if (optionData != null)
                {
                    optionData.text = Localisation.GetStringFromResources("JOUEUR_DETAIL_SELECTION");
                }
            }
            else
            {
                JoueursSuivis_SVC.ajouterJoueurSuivi(_idJoueur);

                if (optionData != null)
                {
                    optionData.text = Localisation.GetStringFromResources("JOUEUR_DETAIL_MSELECTION");
                }
            }


            GameController.This.RefreshPageDisplayed();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RemplirContexteMenuComparer(Joueur joueur)
    {
        // Builds the panel-button list, with club and national-team nodes and recent players at
        // top level, then sorted. The combo is disabled when the list ends up empty, for example
        // with no club, no national team and no recently viewed player.
        bouton_comparer.ClearItems();
        List<ComboBox.OptionData> items = new List<ComboBox.OptionData>();
        RemplirContextMenuComparer(joueur, bouton_comparer, ref items);
        bouton_comparer.AddItems(items);

        if (bouton_comparer.options.Count > 0)
        {
            bouton_comparer.enabled = true;
        }
        else
        {
            bouton_comparer.enabled = false;
        }
    }

    #region Sélection / Protection

    /// <summary>
    /// Permet d'afficher les bonnes boutons pour le joueur
    /// </summary>
    /// <param name="joueur"></param>
    private void AfficherLesBoutonsSelonLeJoueur(Joueur joueur)
    {
        // Only stores the player id as each navigation button's Tag; the texts and enablement come
        // from InitialiserLaLocalisation.
        try
        {
            bouton_fiche_joueur.Tag = joueur.EtatCivil.IdJoueur;
            bouton_records.Tag = joueur.EtatCivil.IdJoueur;
            bouton_recompenses.Tag = joueur.EtatCivil.IdJoueur;
            bouton_carriere.Tag = joueur.EtatCivil.IdJoueur;
            bouton_statistiques.Tag = joueur.EtatCivil.IdJoueur;
            bouton_derniers_matchs.Tag = joueur.EtatCivil.IdJoueur;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }


    #endregion

    public void ModifierLaTailleEnFonctionDeLaResolution(double width_ecran = 0, double height_ecran = 0)
    {
        // First re-shows the birth and cursus lines when they have text, then sizes by screen
        // height. At 1000 or more the chart is 190x100 and the photo 90. From 950 they are 160x75
        // and 70, and from 850 they are 160x65 and 60. Below that they are 130x55 and 50, and the
        // birth and cursus lines are hidden. For example, a 900-pixel screen takes the 850 band.
        try
        {
            if (textblock_naissance.Text != null && textblock_naissance.Text.Length > 0)
            {
                textblock_naissance.gameObject.SetActive(true);
                separation_naissance.gameObject.SetActive(true);
            }
            if (textblock_cursus.Text != null && textblock_cursus.Text.Length > 0)
            {
                textblock_cursus.gameObject.SetActive(true);
                separation_cursus.gameObject.SetActive(true);
            }
            // Screen.height is read on every call, so the bands follow the current window height
            // at the moment of the call.
            height_ecran = Screen.height;

            if (height_ecran >= 1000)
            {
                (chartStats.transform as RectTransform).sizeDelta = new Vector2(190, 100);
                photo.WantedHeight = 90;
                photo.WantedWidth = 90;

                // RefreshSize runs only on an active photo; an inactive one just has its wanted
                // width and height stored.
                if (photo.gameObject.activeInHierarchy)
                {
                    photo.RefreshSize();
                }
            }
            else if (height_ecran >= 950d)
            {
                (chartStats.transform as RectTransform).sizeDelta = new Vector2(160, 75);
                photo.WantedHeight = 70;
                photo.WantedWidth = 70;

                if (photo.gameObject.activeInHierarchy)
                {
                    photo.RefreshSize();
                }
            }
            else if (height_ecran >= 850d)
            {
                (chartStats.transform as RectTransform).sizeDelta = new Vector2(160, 65);
                photo.WantedHeight = 60;
                photo.WantedWidth = 60;

                if (photo.gameObject.activeInHierarchy)
                {
                    photo.RefreshSize();
                }
            }
            else
            {
                (chartStats.transform as RectTransform).sizeDelta = new Vector2(130, 55);
                photo.WantedHeight = 50;
                photo.WantedWidth = 50;

                if (photo.gameObject.activeInHierarchy)
                {
                    photo.RefreshSize();
                }
                // Below 850 pixels the birth and cursus lines are hidden even when they have text,
                // overriding the re-show at the top of the method.
                textblock_naissance.gameObject.SetActive(false);
                separation_naissance.gameObject.SetActive(false);

                textblock_cursus.gameObject.SetActive(false);
                separation_cursus.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }



    #endregion

    void bouton_comparer_Click(RectTransform transform, object controller, object tag)
    {



    }

    #region Clic onglet Interagir

    #region Action sur le Joueur

    static void Licencier_Click(RectTransform transform, object controller, object tag)
    {
        // Reads the id from the tag, prices the dismissal with VirerJoueur.PrixLicencier for the
        // user's team, and asks Yes/No. The message joins two gendered halves around the amount,
        // converted to the current currency, turned into a long, formatted by Utils.Pointf and
        // followed by the currency abbreviation.
        try
        {
            GameController.This.HideRightClick(transform, controller, tag);
            int _idJoueur = 0;

            if (tag is ComboBox.OptionData)
            {
                ComboBox.OptionData optionData = (ComboBox.OptionData)tag;
                _idJoueur = Convert.ToInt32(optionData.Tag);
            }
            else if (tag is int)
            {
                _idJoueur = Convert.ToInt32(tag);
            }

            int equipe_id = Partie_Memoire.Equipe_id;
            int indemnite_rupture = VirerJoueur.PrixLicencier(_idJoueur, equipe_id);
            // The gender is fetched from the id because this handler never loads the player
            // object.
            var sexeFromPlayer = Design_SVC.RechercherStringSexe(Joueurs_SVC.RechercherSexeJoueur(_idJoueur));

            // The int[] of team, player and indemnity travels as the popup tag to
            // FireConfirmation, so the dismissal uses the price shown in the message rather than
            // one computed again later.
            GameController.This.Afficher_pop_up(PopupType.YesNo
             , Localisation.GetStringFromResources("LICENCIER_0" + sexeFromPlayer) + " " + LibTRANSVERSE.Helper.Utils.Pointf(System.Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(indemnite_rupture, 0))) + " " + Devises_SVC.GetAbreviationDevise() + ". " + Localisation.GetStringFromResources("LICENCIER_1" + sexeFromPlayer)
             , Localisation.GetStringFromResources("LICENCIER")
             , FireConfirmation
             , new int[] { equipe_id, _idJoueur, indemnite_rupture });
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Licencie le joueur si l'utilisateur confirme
    /// </summary>
    /// <param name="result"></param>
    /// <param name="tag">int[] contenant l'équipe en int[0], le joueur en int[1] et l'indemnité en int[2]</param>
    static void FireConfirmation(PopupResult result, object tag)
    {
        // Only Yes acts. The array is read as team at 0, player at 1 and indemnity at 2, and
        // passed to LicencierJoueur as player, team, indemnity; the tactics screen of the user's
        // team is then shown.
        if (result == PopupResult.Yes)
        {
            int[] valeurs = (int[])tag;
            VirerJoueur.LicencierJoueur(valeurs[1], valeurs[0], valeurs[2]);
            GameController.This.afficher_tactiques(null, null, Partie_Memoire.Equipe_id);
        }
    }

    /// <summary>
    /// Ouvre la fenêtre d'évolution du statut du joueur
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="controller"></param>
    /// <param name="tag"></param>
    static void faire_evoluer_statut_joueur(RectTransform transform, object controller, object tag)
    {
        try
        {
            // Opens the status-evolution window for the id above the current screen without hiding
            // what is below.
            GameController.This.HideRightClick(transform, controller, tag);
            int _idJoueur = 0;

            if (tag is ComboBox.OptionData)
            {
                ComboBox.OptionData optionData = (ComboBox.OptionData)tag;
                _idJoueur = Convert.ToInt32(optionData.Tag);
            }
            else if (tag is int)
            {
                _idJoueur = Convert.ToInt32(tag);
            }

            PlayerEvolutionStatusController pop = GameObject.Instantiate(GameController.This.Prefabs.PlayerEvolutionStatus).GetComponent<PlayerEvolutionStatusController>();
            pop.Init(_idJoueur);
            GameController.This.AddWindowOver(pop.gameObject, pop, hideAllBelow: false);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Met à jour la disponibilité au transfert
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="controller"></param>
    /// <param name="tag">int[] contenant l'identifiant joueur en int[0] et la disponibilité en int[1]</param>
    static void changer_disponibilite_joueur(RectTransform transform, object controller, object tag)
    {
        try
        {
            // The tag is an int[] of player id and availability value, either inside an OptionData
            // or bare; the value is cast to byte. After the update, the panel menu is rebuilt when
            // it shows this player, so the "  [X]" mark moves to the chosen entry.
            GameController.This.HideRightClick(transform, controller, tag);
            int _idJoueur = 0; byte disponibilityValue = 0;

            if (tag is ComboBox.OptionData)
            {
                ComboBox.OptionData optionData = (ComboBox.OptionData)tag;
                var ints = (int[])optionData.Tag;
                _idJoueur = ints[0];
                disponibilityValue = (byte)ints[1];
            }
            else if (tag is int[])
            {
                var ints = (int[])tag;
                _idJoueur = ints[0];
                disponibilityValue = (byte)ints[1];
            }

            Joueurs_SVC.UpdateDisponibiliteJoueur(_idJoueur, disponibilityValue);

            if (BlocJoueur != null && BlocJoueur._idJoueur == _idJoueur)
            {
                BlocJoueur.RemplirContexteMenuInteragir(Joueurs_SVC.RechercherJoueurParId(_idJoueur));
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion

    #region Action sur la sélection nationale

    static void Ajouter_Selection_Nationale(RectTransform transform, object controller, object tag)
    {
        try
        {
            // Does nothing unless the user manages a national team. A player whose
            // IdPaysSelectionChoisie is 0 first has this selection chosen through
            // ChoisirUneSelectionNationale and is then added to it with 0 as the byte argument.
            GameController.This.HideRightClick(transform, controller, tag);

            if (Partie_Memoire.EquipeNationaleId > 0)
            {
                int _idJoueur = 0;
                if (tag is ComboBox.OptionData)
                {
                    ComboBox.OptionData optionData = (ComboBox.OptionData)tag;
                    _idJoueur = Convert.ToInt32(optionData.Tag);
                }
                else if (tag is int)
                {
                    _idJoueur = Convert.ToInt32(tag);
                }

                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
                EquipeNationale selection = EquipesNationales_SVC.RechercherEquipeNationaleParId(Partie_Memoire.EquipeNationaleId);

                if (joueur.EtatCivil.IdPaysSelectionChoisie == 0)
                {
                    Joueurs_SVC.ChoisirUneSelectionNationale(joueur, selection);
                }

                EquipesNationales_SVC.AjouterUnJoueurALaSelection(_idJoueur, (byte)0, selection);

                // The player object loaded above is reused for the refresh, so the menu is built
                // from it as loaded before the addition.
                if (BlocJoueur != null && BlocJoueur._idJoueur == joueur.EtatCivil.IdJoueur)
                {
                    BlocJoueur.RemplirContexteMenuInteragir(joueur);
                }

            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// Remplacer un joueur blessé par un joueur
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="controller"></param>
    /// <param name="tag"></param>
    static void Remplacer_Equipe_Nationale_Blessure(RectTransform transform, object controller, object tag)
    {
        try
        {
            // The tag must be an int[] of candidate id and injured player id, built in
            // RemplirContextMenuInteragir; any other tag leaves an empty array and the index read
            // throws, which the catch logs.
            GameController.This.HideRightClick(transform, controller, tag);

            int[] ints = new int[0];
            if (tag is ComboBox.OptionData)
            {
                ComboBox.OptionData optionData = (ComboBox.OptionData)tag;
                ints = (int[])optionData.Tag;
            }
            else if (tag is int[])
            {
                ints = (int[])tag;
            }

            int idJoueur = ints[0];
            int idJoueurBlesseQuilRemplace = ints[1];

            // Acts only when the user manages a national team and the injured player's id is above
            // zero.
            if (Partie_Memoire.EquipeNationaleId > 0 && idJoueurBlesseQuilRemplace > 0)
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idJoueur);
                EquipeNationale selection = EquipesNationales_SVC.RechercherEquipeNationaleParId(Partie_Memoire.EquipeNationaleId);

                EquipesNationales_SVC.RemplacerUnJoueurSuiteAUneBlessure(joueur, idJoueurBlesseQuilRemplace, selection);

                if (BlocJoueur != null && BlocJoueur._idJoueur == joueur.EtatCivil.IdJoueur)
                {
                    BlocJoueur.RemplirContexteMenuInteragir(joueur);
                }

            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    static void Retirer_Selection_Nationale(RectTransform transform, object controller, object tag)
    {
        try
        {
            // Removes the player from the managed selection, refreshes the displayed page, then
            // refreshes the panel menu when it shows this player; the loaded player is used only
            // for that id comparison and the menu build.
            GameController.This.HideRightClick(transform, controller, tag);

            if (Partie_Memoire.EquipeNationaleId > 0)
            {
                int _idJoueur = 0;
                if (tag is ComboBox.OptionData)
                {
                    ComboBox.OptionData optionData = (ComboBox.OptionData)tag;
                    _idJoueur = Convert.ToInt32(optionData.Tag);
                }
                else if (tag is int)
                {
                    _idJoueur = Convert.ToInt32(tag);
                }

                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
                EquipeNationale selection = EquipesNationales_SVC.RechercherEquipeNationaleParId(Partie_Memoire.EquipeNationaleId);

                EquipesNationales_SVC.RetirerUnJoueurDeLaSelection(_idJoueur, selection);

                GameController.This.RefreshPageDisplayed();

                if (BlocJoueur != null && BlocJoueur._idJoueur == joueur.EtatCivil.IdJoueur)
                {
                    BlocJoueur.RemplirContexteMenuInteragir(joueur);
                }

            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }
    }


    #endregion

    #region Actions diverses
    static void menuItemAppeler_Click(RectTransform transform, object controller, object tag)
    {
        try
        {
            // Loads the player and opens the call window for it above the current screen, keeping
            // the screen below visible.
            GameController.This.HideRightClick(transform, controller, tag);

            int _idJoueur = 0;
            if (tag is ComboBox.OptionData)
            {
                ComboBox.OptionData optionData = (ComboBox.OptionData)tag;
                _idJoueur = Convert.ToInt32(optionData.Tag);
            }
            else if (tag is int)
            {
                _idJoueur = Convert.ToInt32(tag);
            }

            Joueur joueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
            CallPlayerController pop = GameObject.Instantiate(GameController.This.Prefabs.CallPlayer).GetComponent<CallPlayerController>();
            pop.Init(joueur);
            GameController.This.AddWindowOver(pop.gameObject, pop, hideAllBelow: false);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    static void menuItemRendreVisite_Click(RectTransform transform, object controller, object tag)
    {
        try
        {
            // Opens the home-visit window for the loaded player above the current screen;
            // RemplirContextMenuInteragir enables this entry only with enough hours and budget.
            GameController.This.HideRightClick(transform, controller, tag);
            int _idJoueur = 0;
            if (tag is ComboBox.OptionData)
            {
                ComboBox.OptionData optionData = (ComboBox.OptionData)tag;
                _idJoueur = Convert.ToInt32(optionData.Tag);
            }
            else if (tag is int)
            {
                _idJoueur = Convert.ToInt32(tag);
            }

            VisitPlayerController pop = GameObject.Instantiate(GameController.This.Prefabs.VisitPlayer).GetComponent<VisitPlayerController>();
            pop.Init(Joueurs_SVC.RechercherJoueurParId(_idJoueur));
            GameController.This.AddWindowOver(pop.gameObject, pop, hideAllBelow: false);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    static void menuItemInviterVisiteInfrastructures_Click(RectTransform transform, object controller, object tag)
    {
        try
        {
            // Opens the facilities-invitation window for the loaded player; the entry is enabled
            // only with a budget of at least 10000 and 3 free hours.
            GameController.This.HideRightClick(transform, controller, tag);
            int _idJoueur = 0;

            if (tag is ComboBox.OptionData)
            {
                ComboBox.OptionData optionData = (ComboBox.OptionData)tag;
                _idJoueur = Convert.ToInt32(optionData.Tag);
            }
            else if (tag is int)
            {
                _idJoueur = Convert.ToInt32(tag);
            }

            InvitToVisitFacilitiesController pop = GameObject.Instantiate(GameController.This.Prefabs.InvitPlayerToVisitFacilities).GetComponent<InvitToVisitFacilitiesController>();
            pop.Init(Joueurs_SVC.RechercherJoueurParId(_idJoueur));
            GameController.This.AddWindowOver(pop.gameObject, pop, hideAllBelow: false);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    static void ClickObserverJoueur(RectTransform transform, object controller, object tag)
    {
        try
        {
            // Init and Remplir run on the new scouting request window before it is shown; it is
            // added to the window stack only when Remplir leaves Affichee true.
            GameController.This.HideRightClick(transform, controller, tag);
            int _idJoueur = 0;

            if (tag is ComboBox.OptionData)
            {
                ComboBox.OptionData optionData = (ComboBox.OptionData)tag;
                _idJoueur = Convert.ToInt32(optionData.Tag);
            }
            else if (tag is int)
            {
                _idJoueur = Convert.ToInt32(tag);
            }


            AskScoutingController pop = GameObject.Instantiate(GameController.This.Prefabs.ScoutingAskNewScouting).GetComponent<AskScoutingController>();
            pop.Init(_idJoueur);
            pop.Remplir();

            if (pop.Affichee)
            {
                GameController.This.AddWindowOver(pop.gameObject, pop, hideAllBelow: false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    static void ClickArreterObserverJoueur(RectTransform transform, object controller, object tag)
    {
        try
        {
            // Ends every in-progress report on the player, passing true to each, then rebuilds the
            // panel menu when it shows this player, so the observe and stop entries reflect the
            // new report state.
            GameController.This.HideRightClick(transform, controller, tag);
            int _idJoueur = 0;

            if (tag is ComboBox.OptionData)
            {
                ComboBox.OptionData optionData = (ComboBox.OptionData)tag;
                _idJoueur = Convert.ToInt32(optionData.Tag);
            }
            else if (tag is int)
            {
                _idJoueur = Convert.ToInt32(tag);
            }

            List<ScoutingJoueur> rapports = Scouting_SVC.RechercherLesRapportsEnCoursDUnJoueur(_idJoueur);

            for (int i = 0; i < rapports.Count; i++)
            {
                Scouting_SVC.TerminerUnRapportSurUnJoueur(rapports[i], true);
            }

            Joueur joueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);

            if (BlocJoueur != null && BlocJoueur._idJoueur == joueur.EtatCivil.IdJoueur)
            {
                BlocJoueur.RemplirContexteMenuInteragir(joueur);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    static void menuItemOffre_Click(RectTransform transform, object controller, object tag)
    {
        try
        {
            // Asks Yes/No with the JOUEUR_DETAILS_PROPOSER_OFFRE_JOUEUR_MAX text; the loaded
            // Joueur, not just its id, becomes the popup tag so OfferConfirmation can use it
            // directly.
            GameController.This.HideRightClick(transform, controller, tag);
            int _idJoueur = 0;

            if (tag is ComboBox.OptionData)
            {
                ComboBox.OptionData optionData = (ComboBox.OptionData)tag;
                _idJoueur = Convert.ToInt32(optionData.Tag);
            }
            else if (tag is int)
            {
                _idJoueur = Convert.ToInt32(tag);
            }
            Joueur joueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
            string femme = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

            GameController.This.Afficher_pop_up(PopupType.YesNo, Localisation.GetStringFromResources("JOUEUR_DETAILS_PROPOSER_OFFRE_JOUEUR_MAX" + femme), Localisation.GetStringFromResources("DRAFT_CONFIRMATION_TITLE"), (GameController.PopupReturn)OfferConfirmation, joueur);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    static void OfferConfirmation(PopupResult result, object tag)
    {
        // On Yes, makes the offer to the user's team with 0 as the second argument, then shows an
        // Ok popup whose closing runs OfferConfirmationRefreshed with the same player.
        if (result == PopupResult.Yes)
        {
            Joueur joueur = (Joueur)tag;
            string femme = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

            GestionContrats.ProposerAUnJeuneDeVenirDansLEquipe(joueur, 0, Partie_Memoire.Equipe_id);
            GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("JOUEUR_DETAILS_PROPOSER_OFFRE_REPONSE" + femme), Localisation.GetStringFromResources("POPUP_INFO"), OfferConfirmationRefreshed, joueur);
        }
    }

    static void OfferConfirmationRefreshed(PopupResult result, object tag)
    {
        // Runs for whatever result the Ok popup returns. It rebuilds the panel menu when it shows
        // this player, so the offer entry is checked again; that entry appears only while no
        // contract proposal is recorded and no contract is signed.
        Joueur joueur = (Joueur)tag;
        if (BlocJoueur != null && BlocJoueur._idJoueur == joueur.EtatCivil.IdJoueur)
        {
            BlocJoueur.RemplirContexteMenuInteragir(joueur);
        }
    }

    static void AnnulerDisposition(RectTransform transform, object controller, object tag)
    {
        try
        {
            // Cancels a loan by calling MettreUnJoueurADispositionDUneEquipe with team id 0;
            // MettreADispositionDUneEquipe makes the same call with a real associated team id.
            GameController.This.HideRightClick(transform, controller, tag);
            int _idJoueur = 0;

            if (tag is ComboBox.OptionData)
            {
                ComboBox.OptionData optionData = (ComboBox.OptionData)tag;
                _idJoueur = Convert.ToInt32(optionData.Tag);
            }
            else if (tag is int)
            {
                _idJoueur = Convert.ToInt32(tag);
            }
            Joueur joueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
            string femme = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

            Tactiques_SVC.MettreUnJoueurADispositionDUneEquipe(joueur, 0);

            if (BlocJoueur != null && BlocJoueur._idJoueur == joueur.EtatCivil.IdJoueur)
            {
                BlocJoueur.RemplirContexteMenuInteragir(joueur);
            }

        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    static void MettreADispositionDUneEquipe(RectTransform transform, object controller, object tag)
    {
        try
        {
            // The tag is an int[] of player id and associated team id, built in
            // RemplirContextMenuInteragirDispositions.
            GameController.This.HideRightClick(transform, controller, tag);
            int _idJoueur = 0; int idEquipe = 0;

            if (tag is ComboBox.OptionData)
            {
                ComboBox.OptionData optionData = (ComboBox.OptionData)tag;
                var _ints = (int[])optionData.Tag;
                _idJoueur = _ints[0];
                idEquipe = _ints[1];
            }
            else if (tag is int[])
            {
                var _ints = (int[])tag;
                _idJoueur = _ints[0];
                idEquipe = _ints[1];
            }
            Joueur joueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);

            Tactiques_SVC.MettreUnJoueurADispositionDUneEquipe(joueur, idEquipe);

            if (BlocJoueur != null && BlocJoueur._idJoueur == joueur.EtatCivil.IdJoueur)
            {
                BlocJoueur.RemplirContexteMenuInteragir(joueur);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion



    #endregion

    #region Clic droit

    public static List<ComboBox.OptionData> RemplirContextMenuClicDroitJoueur(Joueur joueur)
    {
        // Builds the full right-click list: six navigation entries, then the comparison submenu, a
        // white separator and the Interagir actions. On an exception the items added so far are
        // still returned.
        List<ComboBox.OptionData> items = new List<ComboBox.OptionData>();
        try
        {
            string femme = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

            bool hasStat = Statistiques_SVC.EstCeQueLeJoueurADesStatistiques(joueur.EtatCivil.IdJoueur);
            bool hasReco = RecompensesJoueur_SVC.EstCeQueLeJoueurADejaEuUneRecompenseIndividuelle(joueur.EtatCivil.IdJoueur);

            // Each navigation entry passes the player id as tag to the same GameController handler
            // as the matching panel button and uses the same enablement rules as
            // InitialiserLaLocalisation.
            items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("LISTE_FICHE" + femme), null, joueur.EtatCivil.IdJoueur, GameController.This.afficher_joueur_detail_Hyperlink));
            items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("STATISTIQUES_DERNIERS_MATCHS"), null, joueur.EtatCivil.IdJoueur, GameController.This.afficher_derniers_matchs) { isEnabled = hasStat });
            items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("BOUTON_STATISTIQUES_DETAILLEES"), null, joueur.EtatCivil.IdJoueur, GameController.This.afficher_statistiques_detaillees) { isEnabled = hasStat });
            items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("JOUEUR_DETAIL_CARRIERE"), null, joueur.EtatCivil.IdJoueur, GameController.This.afficher_carriere_joueur) { isEnabled = hasStat || StatistiquesArchivesJoueurs_SVC.EstCeQueLeJoueurADesStatistiquesArchivees(joueur.EtatCivil.IdJoueur) });
            items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("JOUEUR_DETAILS_RECORDS"), null, joueur.EtatCivil.IdJoueur, GameController.This.afficher_records_joueur));
            items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("JOUEUR_DETAIL_PALMARES"), null, joueur.EtatCivil.IdJoueur, GameController.This.afficher_recompenses_joueur) { isEnabled = hasReco });

            // Submenu mode gathers every comparison target under a single "compare with" entry and
            // needs no combo box, hence the null.
            RemplirContextMenuComparer(joueur, null, ref items, addNewSubMenu: true);

            items.Add(new ComboBox.OptionSeparator(ColorSeparator.White));

            items.AddRange(RemplirContextMenuInteragir(joueur, true));
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }

        return items;
    }

    #endregion

    /// <summary>
    /// Remplir le contexte menu pour le bouton 'interagir'
    /// </summary>
    /// <param name="joueur"></param>
    /// <returns></returns>
    static List<ComboBox.OptionData> RemplirContextMenuInteragir(Joueur joueur, bool IsClicDroit = false)
    {
        // Builds the action list in a fixed order. First the follow toggle, then recruitment and
        // management entries when the user manages a club, then national-team entries when the
        // user manages a selection. Each item carries its target ids in the tag and a static
        // handler from this class or GameController. An exception is logged and the items built so
        // far are returned.
        List<ComboBox.OptionData> items = new List<ComboBox.OptionData>();
        try
        {
            string femme = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

            // The label follows the current state, MSELECTION when followed and SELECTION
            // otherwise; SelectionJoueur swaps it after each click.
            if (JoueursSuivis_SVC.isJoueurSuivi(joueur.EtatCivil.IdJoueur))
            {
                items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("JOUEUR_DETAIL_MSELECTION"), null, joueur.EtatCivil.IdJoueur, (ClickEventHyperlink)SelectionJoueur));
            }
            else
            {
                items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("JOUEUR_DETAIL_SELECTION"), null, joueur.EtatCivil.IdJoueur, (ClickEventHyperlink)SelectionJoueur));
            }

            #region Recrutement

            if (Partie_Memoire.Equipe_id > 0)
            {
                // equipeJoueur holds the user's club, read from Partie_Memoire.Equipe_id, and not
                // the shown player's club.
                EquipeClub equipeJoueur = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

                // compJoueur is the user's championship, or null when the club has no championship
                // id.
                Competition compJoueur = equipeJoueur.ChampionnatId > 0 ? Competitions_SVC.RechercherCompetitionParId(equipeJoueur.ChampionnatId) : null;
                // Both checks below look only at the first in-progress report in this list.
                List<ScoutingJoueur> scoutingJoueurs = Scouting_SVC.RechercherLesRapportsEnCoursDUnJoueur(joueur.EtatCivil.IdJoueur);
                // Observe is offered when no report is running (none, or the first ended before
                // today) and the player is a free agent or belongs neither to the user's club nor
                // to any of its associated teams.
                if ((scoutingJoueurs.Count == 0 || scoutingJoueurs[0].DateFin < Partie_Memoire.DateActuelle)
                    && (joueur.EtatCivil.IdEquipe == 0
                    || (equipeJoueur.IdEquipe != joueur.EtatCivil.IdEquipe
                    && equipeJoueur.EquipesAssociees.Where(u => u.IdEquipe == joueur.EtatCivil.IdEquipe).Count() == 0)))
                {
                    items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("LISTE_OBSERVER" + femme), null, joueur.EtatCivil.IdJoueur, ClickObserverJoueur));
                }
                //on permet à l'utilisateur d'arreter d'observer un joueur à chaque tour
                if (scoutingJoueurs.Count > 0 && scoutingJoueurs[0].DateFin > Partie_Memoire.DateActuelle && scoutingJoueurs[0].DateDebut <= Partie_Memoire.DateActuelle)
                {
                    // Stop is offered while the first report covers today: it started on or before
                    // today and ends after it. A report ending exactly today gets neither entry,
                    // since observe needs an end before today.
                    items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("SCOUT_STOP_OBSERVATION"), null, joueur.EtatCivil.IdJoueur, ClickArreterObserverJoueur));
                }

                // A retirement wish, like a player of the other sex, blocks the recruitment
                // submenu and all transfer entries below.
                Retraite desir = Retraite_SVC.RechercherLeDesirDeRetraiteDUnJoueur(joueur.EtatCivil.IdJoueur);

                //on permet les choix seulement s'il n'y a pas de désir de retraite(cf J-10315)
                if (joueur.EtatCivil.Sexe == equipeJoueur.Sexe && desir == null)
                {
                    // cd is the recruitment parent. Only the youth-recruitment branch fills its
                    // children, and cd is added only when it has at least one child; the transfer
                    // entries of the other branch go straight into items.
                    ComboBox.OptionData cd = new ComboBox.OptionData(Localisation.GetStringFromResources("RECRUTEMENT_TITRE"), null, joueur.EtatCivil.IdJoueur);
                    // For TypeRecrutement 0 or 1, a free agent gets the contract-offer label, and
                    // a player of the user's club gets it only without a signed contract. A player
                    // elsewhere gets it when the current contract is ending and none is signed, or
                    // when there is no current contract. Such a player gets LISTE_TRAN when
                    // nothing is signed and both clubs are in the NBA championship or neither is.
                    if (equipeJoueur.TypeRecrutement == 0
                        || equipeJoueur.TypeRecrutement == 1)
                    {
                        int idEquipeJoueur = joueur.EtatCivil.IdEquipe;
                        bool toAdd = true;
                        string lblTransfert = string.Empty;

                        if (idEquipeJoueur == 0)
                        {
                            lblTransfert = Localisation.GetStringFromResources("TRANSFERT_OFFRE_CONTRAT");
                        }
                        else if (idEquipeJoueur == Partie_Memoire.Equipe_id)
                        {
                            ContratJoueur contratEnCours = Contrats_SVC.rechercherContratSigneJoueur(joueur.EtatCivil.IdJoueur);
                            PeriodeRecrutement periode = compJoueur != null ? compJoueur.Regles.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle) : null;
                            if (contratEnCours == null)
                            {
                                lblTransfert = Localisation.GetStringFromResources("TRANSFERT_OFFRE_CONTRAT");
                            }
                            else
                            {
                                // toAdd false means no transfer entry at all for this player.
                                toAdd = false;
                            }
                        }
                        else
                        {
                            ContratJoueur contratFuture = Contrats_SVC.RechercherContratJoueurEnCours(joueur.EtatCivil.IdJoueur);

                            if (contratFuture != null)
                            {
                                bool isMonDepartNBA = EquipesClubs_SVC.EquipeAppartenantAuChampNBA(equipeJoueur.IdEquipe);
                                bool isLaTienneNBA = EquipesClubs_SVC.EquipeAppartenantAuChampNBA(joueur.EtatCivil.IdEquipe);
                                var contratSigneJoueur = Contrats_SVC.rechercherContratSigneJoueur(joueur.EtatCivil.IdJoueur);
                                if (Contrats_SVC.EstCeQueCestUnContratFinissant(contratFuture) && contratSigneJoueur == null)
                                {
                                    lblTransfert = Localisation.GetStringFromResources("TRANSFERT_OFFRE_CONTRAT");
                                }
                                else if (contratSigneJoueur == null)
                                {
                                    if ((isMonDepartNBA && isLaTienneNBA) || (!isMonDepartNBA && !isLaTienneNBA))
                                    {
                                        lblTransfert = Localisation.GetStringFromResources("LISTE_TRAN");
                                    }
                                    else
                                    {
                                        toAdd = false;
                                    }
                                }
                                else
                                {
                                    toAdd = false;
                                }
                            }
                            else
                            {
                                lblTransfert = Localisation.GetStringFromResources("TRANSFERT_OFFRE_CONTRAT");
                            }

                        }

                        if (toAdd)
                        {
                            // isFFBB is true when the player's club plays in the competition with
                            // id ID_NBA or ID_NCAA; a free agent keeps false and idLigueJoueur 0.
                            int idLigueJoueur = 0;
                            bool isFFBB = false;
                            if (idEquipeJoueur != 0)
                            {
                                idLigueJoueur = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(idEquipeJoueur);

                                isFFBB = idLigueJoueur == Competitions_CONSTANTES.ID_NBA || idLigueJoueur == Competitions_CONSTANTES.ID_NCAA;
                            }


                            // Outside those two leagues, the chosen label opens the transfer list;
                            // a user in the NBA league sees it only for a player with Pro status.
                            // Inside them, only an NBA user gets an entry: the contract offer for
                            // an own player, or a trade for a player of an NBA club. A non-NBA
                            // user gets nothing there.
                            if (!isFFBB)
                            {
                                if (Partie_Memoire.LigueJoueur != Competitions_CONSTANTES.ID_NBA || joueur.Statut == (int)JoueurStatut.Pro)
                                {
                                    items.Add(new ComboBox.OptionData(lblTransfert, null, joueur.EtatCivil.IdJoueur, GameController.This.afficher_transfert_liste));
                                }
                            }
                            else if (Partie_Memoire.LigueJoueur == Competitions_CONSTANTES.ID_NBA)
                            {

                                if (idEquipeJoueur == Partie_Memoire.Equipe_id)
                                {
                                    items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("TRANSFERT_OFFRE_CONTRAT"), null, joueur.EtatCivil.IdJoueur, GameController.This.afficher_transfert_liste));
                                }
                                else
                                {
                                    if (idLigueJoueur == Competitions_CONSTANTES.ID_NBA)
                                    {
                                        items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("LISTE_TRAN"), null, joueur.EtatCivil.IdJoueur, GameController.This.afficher_trade_joueur));
                                    }
                                }
                            }
                        }


                    }

                    // Youth recruitment applies on a club with TypeRecrutement 2, for a free agent
                    // with Espoir status who has a signed contract with no one and either no
                    // interest record from the user's club or one with zero contract proposals.
                    if (joueur.EtatCivil.IdEquipe == 0 && joueur.Statut == (byte)JoueurStatut.Espoir && equipeJoueur.TypeRecrutement == 2)
                    {
                        LibMETIER.Joueurs.JoueurInteret interet = joueur.Mental.ListeInterets.Where(u => u.IdEquipe == equipeJoueur.IdEquipe).FirstOrDefault();
                        if (interet == null || interet.NombrePropositionsContrat == 0)
                        {
                            ContratJoueur contratSigneJoueur = Contrats_SVC.rechercherContratSigneJoueur(joueur.EtatCivil.IdJoueur);
                            if (contratSigneJoueur == null)
                            {
                                cd.children.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("JOUEUR_DETAILS_PROPOSER_OFFRE_JOUEUR" + femme), null, joueur.EtatCivil.IdJoueur, menuItemOffre_Click));

                                // Hours left this week and interactions left with this player gate
                                // the contact entries: call needs 1 hour, visit needs 10 hours and
                                // a budget at least the visit cost, invitation needs 3 hours and a
                                // budget of at least 10000. For example, 5 hours and a 20000
                                // budget enable the call and the invitation but not the visit.
                                int nbHeuresRestantesCetteSemaine = Interets_Equipes_SVC.RechercherLeNombreDHEuresDisponiblesCetteSemaine();
                                int nbInteractionsRestantesAvecCeJ = Interets_Equipes_SVC.RechercherLeNombreDInteractionsRestantesAvecCeJoueur(joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id);
                                // With no interactions left, none of the three contact entries is
                                // listed, while the offer entry added above remains.
                                if (nbInteractionsRestantesAvecCeJ > 0)
                                {
                                    cd.children.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("JOUEUR_DETAILS_APPELER_JOUEUR" + femme), null, joueur.EtatCivil.IdJoueur, menuItemAppeler_Click) { isEnabled = nbHeuresRestantesCetteSemaine >= 1 });
                                    VisiteCoachChezLeJoueur visiteCoachChezLeJoueur = new VisiteCoachChezLeJoueur(joueur.EtatCivil.IdJoueur, equipeJoueur.IdEquipe, Partie_Memoire.DateActuelle);
                                    double coutVisite = visiteCoachChezLeJoueur.RechercherCoutDeLaVisiteChezLeJoueur(joueur, equipeJoueur);
                                    cd.children.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("JOUEUR_DETAILS_VISITER_JOUEUR" + femme), null, joueur.EtatCivil.IdJoueur, menuItemRendreVisite_Click) { isEnabled = (nbHeuresRestantesCetteSemaine >= 10 && equipeJoueur.Budget >= coutVisite) });
                                    cd.children.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("JOUEUR_DETAILS_INVITER_VISITER_INFRASTRUCTURES" + femme), null, joueur.EtatCivil.IdJoueur, menuItemInviterVisiteInfrastructures_Click) { isEnabled = equipeJoueur.Budget >= 10000 && nbHeuresRestantesCetteSemaine >= 3 });
                                }
                            }
                        }
                    }

                    if (cd.children.Count > 0)
                    {
                        items.Add(cd);
                    }
                }

                // Management entries appear only for the user's own players. Clubs with
                // TypeRecrutement other than 2 get dismiss and status evolution, TypeRecrutement 1
                // adds the availability submenu, and loan entries follow for every own player.
                if (Partie_Memoire.Equipe_id == joueur.EtatCivil.IdEquipe)
                {
                    if (equipeJoueur.TypeRecrutement != 2)
                    {
                        items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("LICENCIER"), null, joueur.EtatCivil.IdJoueur, Licencier_Click));

                        items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("JOUEUR_DETAIL_FAIRE_EVOLUER_STATUT" + femme), null, joueur.EtatCivil.IdJoueur, faire_evoluer_statut_joueur));

                        if (equipeJoueur.TypeRecrutement == 1)
                        {
                            //menu permettant gérer la disponibilité au transfert d'un joueur
                            var itemDispo = new ComboBox.OptionData(Localisation.GetStringFromResources("AVAILABILITY_PLAYER" + femme), null, joueur.EtatCivil.IdJoueur);
                            // Each availability child carries int[] { player id, value } and gets
                            // "  [X]" appended when it matches DisponibiliteTransfert, so at most
                            // one of the three is marked.
                            itemDispo.children.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("AVAILABILITY_UNKNOWN" + femme) + (joueur.EtatCivil.DisponibiliteTransfert == (byte)EnumDisponibilite.Inconnue ? "  [X]" : string.Empty), null, new int[] { joueur.EtatCivil.IdJoueur, (int)EnumDisponibilite.Inconnue }, changer_disponibilite_joueur));
                            itemDispo.children.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("AVAILABILITY_NBA_TRADE_YES" + femme) + (joueur.EtatCivil.DisponibiliteTransfert == (byte)EnumDisponibilite.Disponible ? "  [X]" : string.Empty), null, new int[] { joueur.EtatCivil.IdJoueur, (int)EnumDisponibilite.Disponible }, changer_disponibilite_joueur));
                            itemDispo.children.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("AVAILABILITY_NBA_TRADE_NO" + femme) + (joueur.EtatCivil.DisponibiliteTransfert == (byte)EnumDisponibilite.Intransferable ? "  [X]" : string.Empty), null, new int[] { joueur.EtatCivil.IdJoueur, (int)EnumDisponibilite.Intransferable }, changer_disponibilite_joueur));
                            items.Add(itemDispo);
                        }
                    }

                    items.AddRange(RemplirContextMenuInteragirDispositions(joueur, equipeJoueur, femme));

                }
            }

            #endregion

            // National-team entries need a managed selection and a player that
            // LeJoueurPeutIlEtreSelectionne accepts, with both flags false.
            if (Partie_Memoire.EquipeNationaleId > 0)
            {
                EquipeNationale selection = EquipesNationales_SVC.RechercherEquipeNationaleParId(Partie_Memoire.EquipeNationaleId);

                if (EquipesNationales_SVC.LeJoueurPeutIlEtreSelectionne(joueur, selection, false, false))
                {
                    // With a modifiable roster, the entry is remove when the player's id appears
                    // exactly once among the selected, and call otherwise.
                    if (selection.EstCeQueLEffectifEstModifiable)
                    {
                        //test s'il est selectionné ou non
                        List<int> joueursSelection = EquipesNationales_SVC.RechercherLesJoueursSelectionnes(selection.IdEquipe, false);
                        if (joueursSelection.Where(u => u == joueur.EtatCivil.IdJoueur).Count() == 1)
                        {
                            items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("ACTION_JOUEUR_RETIRER_SELECTION" + femme), null, joueur.EtatCivil.IdJoueur, Retirer_Selection_Nationale));
                        }
                        else
                        {
                            items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("ACTION_JOUEUR_APPELER_SELECTION" + femme), null, joueur.EtatCivil.IdJoueur, Ajouter_Selection_Nationale));
                        }
                    }
                    else
                    {
                        // With a locked roster, replacement entries are offered only when
                        // EstEnSelection is true, the player is not already listed and the team is
                        // not yet in competition.
                        if (selection != null && selection.EstCeQueLEffectifEstModifiable == false
                            && selection.EstEnSelection && !selection.ListeJoueurs.Contains(joueur.EtatCivil.IdJoueur)
                            && !EquipesNationales_SVC.EstCeQueLEquipeEstEnCompetition(selection))
                        {
                            // The cutoff is the day before the competition starts;
                            // DateTime.MinValue is left as is, since subtracting a day from it
                            // would throw.
                            DateTime debutCompetition = EquipesNationales_SVC.RechercherDateDebutCompetition(selection);
                            if (debutCompetition != DateTime.MinValue)
                            {
                                debutCompetition = debutCompetition.AddDays(-1);
                            }

                            // Each listed player with Blesse not zero whose latest injury ends on
                            // or after the cutoff yields one replacement entry tagged { candidate
                            // id, injured id }. For a competition starting on the 10th the cutoff
                            // is the 9th: an injury ending on the 9th qualifies, one ending on the
                            // 8th does not.
                            for (int i = 0; i < selection.ListeJoueurs.Count; i++)
                            {
                                Joueur joueurBlesse = Joueurs_SVC.RechercherJoueurParId(selection.ListeJoueurs[i]);

                                //si le joueur n'est PAS blessé ou operé on passe au suivant
                                if (joueurBlesse.Blesse == 0)
                                {
                                    continue;
                                }
                                else
                                {
                                    //si le joueur est blessé ou opéré, on récupère sa blessure
                                    BlessureHistorique etatBlesse = Blessures_SVC.RechercherDerniereBlessureDuJoueur(joueurBlesse.EtatCivil.IdJoueur);

                                    //On affiche les joueurs blessés ou opérés
                                    if (etatBlesse != null && debutCompetition <= etatBlesse.DateFinBlessure)
                                    {
                                        items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("JOUEUR_DETAILS_REMPLACER_BLESSURE" + femme).Replace("#j1", joueurBlesse.EtatCivil.NomComplet), null, new int[] { joueur.EtatCivil.IdJoueur, joueurBlesse.EtatCivil.IdJoueur }, Remplacer_Equipe_Nationale_Blessure));

                                    }
                                }
                            }

                        }
                    }

                }


            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }

        return items;
    }

    /// <summary>
    /// Retourne la liste des ComboBox.OptionData pour le système de menu contextuel relatif aux dispositions de jeu
    /// </summary>
    /// <param name="joueur"></param>
    /// <param name="equipeDuJoueur"></param>
    static List<ComboBox.OptionData> RemplirContextMenuInteragirDispositions(Joueur joueur, EquipeClub equipeDuJoueur, string femme)
    {
        // Returns loan entries for an own player; a club without associated teams gives an empty
        // list. A player already placed gets only a cancel entry, and an unplaced one gets one
        // placement entry per eligible association.
        List<ComboBox.OptionData> items = new List<ComboBox.OptionData>();

        try
        {
            if (equipeDuJoueur.EquipesAssociees.Count > 0)
            {
                //je récupère les dispositions de jeu actuelles du joueur
                if (joueur.EtatCivil.IdEquipeDisposition > 0)
                {

                    // The placement team is looked up among the club's associations. Espoir and
                    // Reserve types give their own cancel labels, other types give none, and a
                    // placement team outside the associations gets the team-name cancel label
                    // through Equipes_SVC.
                    EquipeAssociee ejaDispo = equipeDuJoueur.EquipesAssociees.Where(u => u.IdEquipe == joueur.EtatCivil.IdEquipeDisposition).FirstOrDefault();

                    if (ejaDispo != null)
                    {
                        switch (ejaDispo.TypeAssociation)
                        {
                            case JoueurStatut.Espoir:
                                {
                                    EquipeClub equipeEspoirAssociee = EquipesClubs_SVC.RechercherEquipeParId(ejaDispo.IdEquipe);
                                    string nomPourMenu = string.Empty;
                                    // A non-zero AgeMax puts the age limit into the label;
                                    // otherwise the team's short name is used.
                                    if (equipeEspoirAssociee.AgeMax != 0)
                                    {
                                        nomPourMenu = Localisation.GetStringFromResources("JOUEUR_ANNULER_DISPOSITION_ESPOIR_AGE" + femme).Replace("#age", equipeEspoirAssociee.AgeMax.ToString());
                                    }
                                    else
                                    {
                                        nomPourMenu = Localisation.GetStringFromResources("JOUEUR_ANNULER_DISPOSITION_TEAM" + femme).Replace("#t1", equipeEspoirAssociee.NomCourtEquipe);
                                    }
                                    items.Add(new ComboBox.OptionData(nomPourMenu, null, joueur.EtatCivil.IdJoueur, AnnulerDisposition));
                                }
                                break;
                            case JoueurStatut.Reserve:
                                {
                                    items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("JOUEUR_ANNULER_DISPOSITION_RESERVE" + femme), null, joueur.EtatCivil.IdJoueur, AnnulerDisposition));
                                }
                                break;
                        }
                    }
                    else
                    {
                        items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("JOUEUR_ANNULER_DISPOSITION_TEAM" + femme).Replace("#t1", Equipes_SVC.RechercherEquipeParId(joueur.EtatCivil.IdEquipeDisposition).NomCourtEquipe), null, joueur.EtatCivil.IdJoueur, AnnulerDisposition));
                    }

                }
                else
                {//si pas de disposition, alors je met a disposition
                    foreach (var asso in equipeDuJoueur.EquipesAssociees)
                    {
                        switch (asso.TypeAssociation)
                        {
                            case JoueurStatut.Espoir:
                                EquipeClub equipeEspoirAssociee = EquipesClubs_SVC.RechercherEquipeParId(asso.IdEquipe);
                                // Espoir teams with AgeMax 0 give no placement entry; with a limit
                                // the player must be strictly younger, so AgeMax 21 accepts age 20
                                // but not 21.
                                if (equipeEspoirAssociee.AgeMax > 0)//équipe jeune
                                {
                                    if (joueur.EtatCivil.Age < equipeEspoirAssociee.AgeMax)
                                    {
                                        items.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("JOUEUR_METTRE_DISPOSITION_ESPOIR_AGE" + femme).Replace("#age", equipeEspoirAssociee.AgeMax.ToString()), null, new int[] { joueur.EtatCivil.IdJoueur, equipeEspoirAssociee.IdEquipe }, MettreADispositionDUneEquipe));
                                    }
                                }

                                break;
                            case JoueurStatut.Reserve:
                                string tag = string.Empty;
                                var equipeReserveAssociee = EquipesClubs_SVC.RechercherEquipeParId(asso.IdEquipe);
                                // A reserve listed once, whose own club has no reserve
                                // association, gets the plain label; otherwise its depth in the
                                // reserve chain is counted for the "#nb" label.
                                if (equipeDuJoueur.EquipesAssociees.Where(u => u.IdEquipe == equipeReserveAssociee.IdEquipe).Count() == 1
                                    && equipeReserveAssociee.EquipesAssociees.Where(u => u.TypeAssociation == JoueurStatut.Reserve).Count() == 0)
                                {
                                    tag = Localisation.GetStringFromResources("JOUEUR_METTRE_DISPOSITION_RESERVE" + femme);
                                }
                                else
                                {
                                    // Walks from the user's club through the first Reserve
                                    // association of each team until a team has none, counting
                                    // steps in i; nbActuel keeps the step where the target reserve
                                    // was reached. For club A with reserve B, which itself has
                                    // reserve C, the walk reaches B at step 1 and stops after C,
                                    // giving "#nb" = 1. A target never reached keeps 0.
                                    int i = 0;
                                    int nbActuel = 0;
                                    Equipe equipeRemontonsLArbre = EquipesClubs_SVC.RechercherEquipeParId(equipeDuJoueur.IdEquipe);
                                    while (equipeRemontonsLArbre.EquipesAssociees.Where(u => u.TypeAssociation == JoueurStatut.Reserve).Count() > 0)
                                    {
                                        i++;
                                        equipeRemontonsLArbre = EquipesClubs_SVC.RechercherEquipeParId(equipeRemontonsLArbre.EquipesAssociees.Where(u => u.TypeAssociation == JoueurStatut.Reserve).FirstOrDefault().IdEquipe);
                                        if (equipeRemontonsLArbre != null && equipeRemontonsLArbre.IdEquipe == equipeReserveAssociee.IdEquipe)
                                        {
                                            nbActuel = i;
                                        }
                                    }
                                    tag = Localisation.GetStringFromResources("JOUEUR_METTRE_DISPOSITION_RESERVE_X" + femme).Replace("#nb", nbActuel.ToString());
                                }

                                // One branch always sets the label, so the entry is added whenever
                                // the localised text is non-empty; its tag { player id, reserve id
                                // } feeds MettreADispositionDUneEquipe.
                                if (tag.Length > 0)
                                {
                                    items.Add(new ComboBox.OptionData(tag, null, new int[] { joueur.EtatCivil.IdJoueur, equipeReserveAssociee.IdEquipe }, MettreADispositionDUneEquipe));
                                }
                                break;
                        }
                    }//end foreach
                }
            }//end if
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }

        return items;
    }

    /// <summary>
    /// Retourne la liste des ComboBox.OptionData pour le système de menu contextuel relatif à la comparaison triée par équipe
    /// </summary>
    /// <param name="joueur"></param>
    private static void RemplirContextMenuComparer(Joueur joueur, ComboBox combobox, ref List<ComboBox.OptionData> items, bool addNewSubMenu = false)
    {
        // Works in two modes. Without addNewSubMenu (the panel button), the combo box is cleared,
        // items is replaced through ref by a fresh list, targets go in at top level, and the list
        // is sorted. With it (the right-click list), combobox is never touched, and targets gather
        // under a "compare with" entry that is appended only when non-empty.
        try
        {
            if (!addNewSubMenu)
            {
                combobox.ClearItems();

                items = new List<ComboBox.OptionData>();
            }

            var cd = new ComboBox.OptionData(Localisation.GetStringFromResources("COMPARAISON_BUTTON_COMPARER_AVEC"));

            // The user's club becomes a node with its short name and logo, whose children are its
            // other players, each tagged { shown id, other id } for afficher_comparaison_joueur.
            // Players not found are skipped, and a node with no children is dropped.
            if (Partie_Memoire.Equipe_id > 0)
            {
                var equipe = Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                var node = new ComboBox.OptionData(equipe.NomCourtEquipe, ImageExtensions.LoadImage(Equipes_SVC.GetLinkLogo(equipe)), equipe.IdEquipe);
                foreach (var idJoueur in equipe.ListeJoueurs)
                {
                    if (idJoueur != joueur.EtatCivil.IdJoueur)
                    {
                        var j = Joueurs_SVC.RechercherJoueurParId(idJoueur);
                        if (j != null)
                        {
                            var option = new ComboBox.OptionData(j.EtatCivil.NomCourt, null, new int[] { joueur.EtatCivil.IdJoueur, idJoueur }, GameController.This.afficher_comparaison_joueur);
                            node.children.Add(option);
                        }
                    }
                }
                if (node.children.Count > 0)
                {
                    if (addNewSubMenu)
                    {
                        cd.children.Add(node);
                    }
                    else
                    {
                        items.Add(node);
                    }
                }
            }

            // The managed national team is handled the same way as the club above, with its own
            // node.
            if (Partie_Memoire.EquipeNationaleId > 0)
            {
                var equipe = Equipes_SVC.RechercherEquipeParId(Partie_Memoire.EquipeNationaleId);
                var node = new ComboBox.OptionData(equipe.NomCourtEquipe, ImageExtensions.LoadImage(Equipes_SVC.GetLinkLogo(equipe)), equipe.IdEquipe);
                foreach (var idJoueur in equipe.ListeJoueurs)
                {
                    if (idJoueur != joueur.EtatCivil.IdJoueur)
                    {
                        var j = Joueurs_SVC.RechercherJoueurParId(idJoueur);
                        if (j != null)
                        {
                            var option = new ComboBox.OptionData(j.EtatCivil.NomCourt, null, new int[] { joueur.EtatCivil.IdJoueur, idJoueur }, GameController.This.afficher_comparaison_joueur);
                            node.children.Add(option);
                        }
                    }
                }
                if (node.children.Count > 0)
                {
                    if (addNewSubMenu)
                    {
                        cd.children.Add(node);
                    }
                    else
                    {
                        items.Add(node);
                    }
                }
            }

            // Recently viewed players come last; tabId drops repeats and the shown player, so each
            // other id appears once in this part even when it is listed several times. Names come
            // from RechercherNomCourtJoueur without loading the player.
            if (ComparisonPlayerController.getDerniersJoueursConsultes().Count > 0)
            {
                var tabId = new List<int>();
                var liste = ComparisonPlayerController.getDerniersJoueursConsultes();
                for (int i = 0; i < liste.Count; i++)
                {
                    var idJoueur = liste[i];
                    if (idJoueur != joueur.EtatCivil.IdJoueur && !tabId.Contains(idJoueur))
                    {

                        var option = new ComboBox.OptionData(Joueurs_SVC.RechercherNomCourtJoueur(idJoueur), null, new int[] { joueur.EtatCivil.IdJoueur, idJoueur }, GameController.This.afficher_comparaison_joueur);
                        if (addNewSubMenu)
                        {
                            cd.children.Add(option);
                        }
                        else
                        {
                            items.Add(option);
                        }
                        tabId.Add(idJoueur);
                    }
                }
            }

            if (addNewSubMenu && cd.children.Count > 0)
            {
                items.Add(cd);
            }

            // Only the flat button list is sorted; in submenu mode the order stays club, national
            // team, then recent players.
            if (!addNewSubMenu)
            {
                ComboBox.TrierList(items);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "Bloc_Joueur_UC > " + MethodInfoHelper.GetCurrentMethod());
        }

    }
}
