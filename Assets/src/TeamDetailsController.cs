/*
 * Shows a details panel for one team, picked by id through Update(int, bool). The team is stored
 * in _equipe and drawn by Remplir. Drawing runs in a fixed order: every row is switched back on,
 * the rows shared by all teams are filled, then the club-only or national-only rows, and last the
 * row backgrounds are striped. Any row with no data is hidden by switching off its title, its
 * value and the _backs entry at that row's index, so the striping has to come after all hiding.
 * Each fill method catches and reports its own exceptions, so one failing section does not stop
 * the others.
 */
using LibMETIER.Competitions;
using LibMEMOIRE.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using UnityEngine;
using Assets.Scripts.UIElements;
using UnityEngine.UI;
using System.IO;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibSVC.Competitions;
using LibSVC.Calendriers;
using LibMETIER.Matchs;
using LibMETIER.Calendrier;
using LibMETIER.Geographie;
using LibTRANSVERSE.Helper;
using LibLOCA;
using LibMEMOIRE;

public class TeamDetailsController : MonoBehaviour, IPageBPM, IPageEquipe
{
    #region Propriétés

    public ExtendedGrid grid3;

    public ExtendedTextController label_nom_complet_titre;
    public ExtendedTextController label_nom_complet_valeur;
    public ExtendedTextController label_abrev_titre;
    public ExtendedTextController label_abrev_valeur;

    //Ligne 2
    public ExtendedTextController label_type_equipe_titre;
    /// <summary>
    /// Clubs get hyperlink text from the club service here; national teams get a fixed localized
    /// string.
    /// </summary>
    public ExtendedTextController label_type_equipe_valeur;
    //Spécifique clubs
    public ExtendedTextController label_competition_nationale_titre;
    /// <summary>
    /// Hidden for national teams, and for clubs whose ChampionnatId is not positive (row 3 of
    /// _backs).
    /// </summary>
    public ExtendedTextController label_competition_nationale_valeur;

    //Ligne 4
    public ExtendedTextController label_creation;
    public ExtendedTextController label_creation_valeur;

    //Ligne 5
    public ExtendedTextController label_ville;
    public ExtendedTextController label_ville_valeur;
    /// <summary>
    /// ReactiverLesLignes does not turn this back on. The club and national paths decide its
    /// visibility from whether the flag file exists, so a team of neither type keeps the last state
    /// it was given.
    /// </summary>
    public ExtendedImageController image_pays;

    //Ligne 6
    public ExtendedTextController label_coach;
    /// <summary>
    /// The coach row is never hidden; with no coach it shows the localized "no coach" text.
    /// </summary>
    public ExtendedTextController label_coach_valeur;
    public ExtendedTextController label_rivales;
    public ExtendedTextController label_rivales_valeur;
    //Spécifique clubs
    public ExtendedTextController label_president;
    public ExtendedTextController label_president_valeur;


    //Ligne 7
    public ExtendedTextController label_couleurs;
    /// <summary>
    /// Filled from the team's home and away ARGB32 colour values.
    /// </summary>
    public Image imageColor1;
    public Image imageColor2;

    //Ligne 8
    public ExtendedTextController label_titres_remportes;
    public ExtendedTextController label_titres_remportes_valeur;


    //Ligne 9
    public ExtendedTextController label_renomee;
    /// <summary>
    /// Holds the national renown stars for clubs and the Renomee stars for national teams.
    /// </summary>
    public ExtendedImageController renommee_equipe;
    //Spécifique nationales
    public ExtendedTextController label_renomee_mondiale;
    /// <summary>
    /// Holds world renown, shown only for clubs; the national path hides it with its label.
    /// </summary>
    public ExtendedImageController renommee_equipe_mondiale;

    //Ligne 10 et 11
    public ExtendedTextController label_dernier_match_titre;
    public ExtendedTextController label_dernier_match_valeur;
    public ExtendedTextController label_prochain_match_titre;
    public ExtendedTextController label_prochain_match_valeur;

    //Spécifique clubs
    public ExtendedTextController label_salle;
    public ExtendedTextController label_salle_valeur;

    public ExtendedTextController label_equipes_associees_titre;
    public ExtendedTextController label_equipes_associees_valeur;

    /// <summary>
    /// Indexed by row: 0 name, 1 abbreviation, 3 national competition, 4 creation, 5 city/country,
    /// 7 rivals, 8 president, 13 last match, 14 next match, 15 arena, 16 linked teams. A row the
    /// list lacks is skipped.
    /// </summary>
    public RectangleBackController[] _backs;

    #endregion

    #region Attributs

    /// <summary>
    /// The team being shown. It is set only by Update(int, bool) and read by every fill method, so
    /// it stays null until Update has run.
    /// </summary>
    Equipe _equipe;

    #endregion

    #region Méthodes standards Unity

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion

    #region Méthodes standards

    /// <summary>
    /// Public entry point for redrawing. Any exception is sent to Monitoring and not rethrown to
    /// the caller.
    /// </summary>
    public void Remplir()
    {
        try
        {
            RemplirInfos();
        }
        catch (Exception ex)
        {
            // Logs the exception with the runtime type and current method name, so reports from
            // the nested try blocks can be told apart.
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// The saved state is ignored. Going back redraws from whatever _equipe is stored now, which
    /// fits GetState saving nothing.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        Remplir();
    }
    public StateUserControl GetState()
    {
        // A new empty state each time, since this page keeps nothing beyond the team id.
        return new StateUserControl();
    }
    public bool CanStillBeDisplayed()
    {
        return true;
    }
    #endregion

    #region Affichage
    /// <summary>
    /// Rempli les infos de l'équipe
    /// </summary>
    void RemplirInfos()
    {
        // Each called method has its own try/catch, so a failure in the common rows still lets the
        // club or national rows and the striping run.
        try
        {
            // Must come first: rows hidden for a previous team would stay hidden for this one. The
            // striping at the end depends on the final set of active rows.
            ReactiverLesLignes();
            //Remplir les infos communes
            RemplirInfosCommunes();
            // A team that is neither club nor national gets only the common rows. The
            // club-specific rows stay active with whatever text they had before.
            if (_equipe is EquipeClub)
            {
                RemplirInfosClubs();
            }
            else if (_equipe is EquipeNationale)
            {
                RemplirInfosNationales();
            }
            // Must come after all hiding, because striping counts only the backgrounds still
            // active.
            CorrigerLesBacksDesLignes();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    private void ReactiverLesLignes()
    {
        foreach (RectangleBackController back in _backs)
        {
            back.gameObject.SetActive(true);
        }
        // Lists only the labels some path can hide. Coach, colours, type, titles and national
        // renown are never hidden, so they are not listed; image_pays is handled on its own.
        foreach (GameObject ligne in new GameObject[] {
            label_nom_complet_titre.gameObject, label_nom_complet_valeur.gameObject,
            label_abrev_titre.gameObject, label_abrev_valeur.gameObject,
            label_rivales.gameObject, label_rivales_valeur.gameObject,
            label_dernier_match_titre.gameObject, label_dernier_match_valeur.gameObject,
            label_prochain_match_titre.gameObject, label_prochain_match_valeur.gameObject,
            label_equipes_associees_titre.gameObject, label_equipes_associees_valeur.gameObject,
            label_creation.gameObject, label_creation_valeur.gameObject,
            label_ville.gameObject, label_ville_valeur.gameObject,
            label_president.gameObject, label_president_valeur.gameObject,
            label_salle.gameObject, label_salle_valeur.gameObject,
            label_competition_nationale_titre.gameObject, label_competition_nationale_valeur.gameObject,
            label_renomee_mondiale.gameObject, renommee_equipe_mondiale.gameObject })
        {
            ligne.SetActive(true);
        }
    }

    /// <summary>
    /// Each row sets its localized title first, then either fills the value or hides the title, the
    /// value and that row's background. Because one try covers every row, an exception partway
    /// through leaves the later rows showing content from the previous team.
    /// </summary>
    void RemplirInfosCommunes()
    {
        try
        {
            //Le nom complet
            label_nom_complet_titre.Text = Localisation.GetStringFromResources("EQUIPE_NOM_COMPLET") + Localisation.GetColon();
            // An empty name hides row 0, the name row.
            if (_equipe.NomEquipe.Length > 0)
            {
                label_nom_complet_valeur.Text = _equipe.NomEquipe;
            }
            else
            {
                label_nom_complet_titre.gameObject.SetActive(false);
                label_nom_complet_valeur.gameObject.SetActive(false);
                _backs.ElementAtOrDefault(0)?.gameObject.SetActive(false);
            }

            //L'abreviation
            label_abrev_titre.Text = Localisation.GetStringFromResources("EQUIPE_DETAIL_ABREVIATION") + Localisation.GetColon();
            // An empty abbreviation hides row 1.
            if (_equipe.AbrevNom.Length > 0)
            {
                label_abrev_valeur.Text = _equipe.AbrevNom;
            }
            else
            {
                label_abrev_valeur.gameObject.SetActive(false);
                label_abrev_titre.gameObject.SetActive(false);
                _backs.ElementAtOrDefault(1)?.gameObject.SetActive(false);
            }

            //La rivale
            label_rivales.Text = Localisation.GetStringFromResources("EQUIPE_DETAIL_RIVAL") + Localisation.GetColon();
            label_rivales_valeur.Text = string.Empty;
            List<AffichageDesHyperlinks> hyperliens_a_afficher = new List<AffichageDesHyperlinks>();
            string lien_rivalite = string.Empty;
            // The link text is built from tags. Ennemie1 = 3, Ennemie2 = 5 gives "#e1, #e2";
            // Ennemie1 = 0, Ennemie2 = 5 gives "#e2". Both at 0 hides row 7.
            if (_equipe.Ennemie1 > 0)
            {
                lien_rivalite = "#e1";
                AffichageDesHyperlinks.AjouterUneEquipe("#e1", _equipe.Ennemie1, ref hyperliens_a_afficher, true, false);
            }
            else if (_equipe.Ennemie2 == 0)
            {
                label_rivales.gameObject.SetActive(false);
                label_rivales_valeur.gameObject.SetActive(false);
                _backs.ElementAtOrDefault(7)?.gameObject.SetActive(false);
            }

            // The ", " separator is added only when a first rival tag is already present.
            if (_equipe.Ennemie2 > 0)
            {
                if (_equipe.Ennemie1 > 0)
                {
                    lien_rivalite += ", #e2";
                }
                else
                {
                    lien_rivalite += "#e2";
                }
                AffichageDesHyperlinks.AjouterUneEquipe("#e2", _equipe.Ennemie2, ref hyperliens_a_afficher, true, false);
            }

            // Called even when the row was hidden, with empty text and an empty link list.
            label_rivales_valeur.GetXamlHyperlink(
                lien_rivalite, hyperliens_a_afficher
            );

            //Le coach
            label_coach.Text = Localisation.GetStringFromResources("EQUIPE_COACH") + Localisation.GetColon();
            // A positive CoachId becomes a single link whose whole text is the tag "#link".
            if(_equipe.CoachId > 0)
            {
                List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
                AffichageDesHyperlinks.AjouterUnCoach(
                    "#link",
                    _equipe.CoachId,
                    ref hyperlinks,
                    false,
                    false
                );
                label_coach_valeur.GetXamlHyperlink("#link",
                    hyperlinks
                );
            }
            else {
                label_coach_valeur.Text = Localisation.GetStringFromResources("EQUIPE_SANS_COACH");
            }

            //Les couleurs du maillot
            label_couleurs.Text = Localisation.GetStringFromResources("EQUIPE_COULEURS_MAILLOT") + Localisation.GetColon();
            // The colours are applied straight to the two Image components; no label row is hidden
            // for them.
            imageColor1.color = LibTRANSVERSE.Helper.ColorExtensions.GetColorFromARGB32(_equipe.CouleurHome);
            imageColor2.color = LibTRANSVERSE.Helper.ColorExtensions.GetColorFromARGB32(_equipe.CouleurAway);


            //Le type de l'équipe
            label_type_equipe_titre.Text = Localisation.GetStringFromResources("EQUIPE_STATUT") + Localisation.GetColon();
            if (_equipe is EquipeClub)
            {
                EquipeClub equipe_club = (EquipeClub)_equipe;

                string resultat = String.Empty;
                List<AffichageDesHyperlinks> hyperliens_a_afficher_type_equipe = new List<AffichageDesHyperlinks>();


                // The service returns the display text for the club type plus, optionally, a
                // related team. A link for tag "#t1" is registered only when that team is not
                // null.
                Tuple<string, Equipe> resultat_club = EquipesClubs_SVC.RechercherLeTypeDeLEquipePourLAffichage(equipe_club);
                if (resultat_club.Item2 != null)
                {
                    AffichageDesHyperlinks.AjouterUneEquipe("#t1", resultat_club.Item2, ref hyperliens_a_afficher_type_equipe, true, false);
                }
                resultat = resultat_club.Item1;

                //On rajoute le titre
                label_type_equipe_valeur.GetXamlHyperlink(resultat, hyperliens_a_afficher_type_equipe);
            }
            else if (_equipe is EquipeNationale)
            {
                label_type_equipe_valeur.Text = Localisation.GetStringFromResources("EQUIPE_NATIONALE");
            }

            //Le nombre de titres
            label_titres_remportes.Text = Localisation.GetStringFromResources("EQUIPE_NOMBRE_TITRES") + Localisation.GetColon();

            // The title count is the number of trophies with Position == 1. The season ordering
            // from the service does not change the count.
            List<Trophee> trophees = Trophee_SVC.RechercherTropheesParSaisonDesc(_equipe.IdEquipe)
                .Where(u => u.Position == 1).ToList();

            label_titres_remportes_valeur.Text = trophees.Count.ToString();

            //Le dernier match
            label_dernier_match_titre.Text = Localisation.GetStringFromResources("EQUIPE_DERNIER_MATCH") + Localisation.GetColon();

            // Takes the team object, while the next-match lookup below takes only IdEquipe.
            CalendrierMatch dernier_match = Calendrier_SVC.RechercherLeDernierMatchJoueParLEquipe(_equipe);
            if (dernier_match != null)
            {
                // The match date in the culture's short date pattern ("d"), followed by ", ",
                // starts the description.
                string description_match = dernier_match.DateDuMatch.ToString("d", Localisation.CurrentCulture) + ", ";
                ResultatMatch resultat_match = Calendrier_SVC.RechercherResultatCompletMatch(dernier_match.IdMatch);
                description_match = description_match.Replace("#score", resultat_match.ScoreStr);
                List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();

                AffichageDesHyperlinks.AjouterUneEquipe("#t1", dernier_match.EquipeHome, ref hyperlinks, true, false);
                AffichageDesHyperlinks.AjouterUneEquipe("#t2", dernier_match.EquipeAway, ref hyperlinks, true, false);
                AffichageDesHyperlinks.AjouterUnScoreHome("#score1", resultat_match, ref hyperlinks, true);
                AffichageDesHyperlinks.AjouterUnScoreAway("#score2", resultat_match, ref hyperlinks, true);

                // 0 lists the home team first and 1 lists the away team first. Any other value
                // leaves the description as just the date and separator, so its links are never
                // placed.
                switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                {
                    case 0:
                        description_match += "#t1 #score1 - #score2 #t2";
                        break;
                    case 1:
                        description_match += "#t2 #score1 - #score2 #t1";
                        break;
                }

                label_dernier_match_valeur.GetXamlHyperlink(description_match, hyperlinks);


            }
            else
            {
                // With no match played, row 13 is hidden.
                label_dernier_match_valeur.gameObject.SetActive(false);
                label_dernier_match_titre.gameObject.SetActive(false);
                _backs.ElementAtOrDefault(13)?.gameObject.SetActive(false);
            }
            label_prochain_match_titre.Text = Localisation.GetStringFromResources("EQUIPE_PROCHAIN_MATCH") + Localisation.GetColon();
            CalendrierMatch prochain_match = Calendrier_SVC.RechercherProchainMatchEquipe(_equipe.IdEquipe);
            if (prochain_match != null)
            {
                // Built like the last match but without scores, giving for example "<date>, #t1 -
                // #t2" when the option is 0.
                string description_match = prochain_match.DateDuMatch.ToString("d", Localisation.CurrentCulture) + ", ";

                switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                {
                    case 0:
                        description_match += "#t1 - #t2";
                        break;
                    case 1:
                        description_match += "#t2 - #t1";
                        break;
                }
                List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();

                AffichageDesHyperlinks.AjouterUneEquipe("#t1", prochain_match.EquipeHome, ref hyperlinks, true, false);
                AffichageDesHyperlinks.AjouterUneEquipe("#t2", prochain_match.EquipeAway, ref hyperlinks, true, false);

                label_prochain_match_valeur.GetXamlHyperlink(description_match, hyperlinks);
            }
            else
            {
                // With no scheduled match, row 14 is hidden.
                label_prochain_match_valeur.gameObject.SetActive(false);
                label_prochain_match_titre.gameObject.SetActive(false);
                _backs.ElementAtOrDefault(14)?.gameObject.SetActive(false);
            }


            //Les équipes associées
            if (_equipe.EquipesAssociees.Count > 0)
            {
                //On rajoute une titre...
                label_equipes_associees_titre.Text = Localisation.GetStringFromResources("EQUIPE_DETAILS_ASSOCIEES") + Localisation.GetColon();

                //On va récupérer les équipes associées que l'on ordonne par nom...
                var equipes_associees_ordonnes =
                    EquipesClubs_SVC.RechercherToutesLesEquipesAssociees(_equipe).Select(u =>
                        new { Equipe = u, NomEquipe = 
                        EquipesClubs_SVC.RechercherLeTypeDeLEquipePourLAffichage((LibMETIER.Equipes.Clubs.EquipeClub)_equipe, u) }).OrderBy(u => u.NomEquipe).ToList();

                //On fabrique un tag unique pour chaque lien...
                int j = 999;
                string resultat_hyperlink_recherche = string.Empty;
                List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();

                // For a club with a positive IdEquipeAssociee, the first team found by the service
                // is listed before the others under the localized "first team" label.
                if (_equipe is EquipeClub 
                    && ((EquipeClub) _equipe).IdEquipeAssociee > 0)
                {
                    LibMETIER.Equipes.Clubs.EquipeClub premiere = EquipesClubs_SVC.RechercherLEquipePremiere(
                        (EquipeClub) _equipe);
                    if (premiere != null)
                    {
                        string tag2 = "#t" + j;
                        resultat_hyperlink_recherche += Localisation.GetStringFromResources("EQUIPE_PREMIERE") + Localisation.GetColon() + tag2;
                        AffichageDesHyperlinks.AjouterUneEquipe(tag2, premiere, ref hyperlinks, true, false);
                        j--;
                    }
                }

                // Entries are joined with "<BR>". A first team plus two associated teams gives
                // "<first>: #t999<BR><A>: #t998<BR><B>: #t997", each tag matched by one link.
                for (int i = 0; i < equipes_associees_ordonnes.Count; i++)
                {
                    if (resultat_hyperlink_recherche.Length > 0)
                    {
                        resultat_hyperlink_recherche += "<BR>";
                    }

                    string tag = "#t" + j;
                    resultat_hyperlink_recherche +=  equipes_associees_ordonnes[i].NomEquipe + Localisation.GetColon() + tag;
                    AffichageDesHyperlinks.AjouterUneEquipe(tag, equipes_associees_ordonnes[i].Equipe, ref hyperlinks, true, false);
                    j--;
                }

                label_equipes_associees_valeur.GetXamlHyperlink(resultat_hyperlink_recherche, hyperlinks);
            }
            else
            {
                label_equipes_associees_valeur.gameObject.SetActive(false);
                label_equipes_associees_titre.gameObject.SetActive(false);
                _backs.ElementAtOrDefault(16)?.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Hides the rows that do not apply to national teams: creation (4), city (5), president (8),
    /// arena (15) and national competition (3). It then fills the country and renown.
    /// </summary>
    void RemplirInfosNationales()
    {
        try
        {
            //On va devoir en supprimer un certain nombre...
            //On en est une
            EquipeNationale equipe_nationale = (EquipeNationale)_equipe;
            label_creation.gameObject.SetActive(false);
            label_creation_valeur.gameObject.SetActive(false);
            _backs.ElementAtOrDefault(4)?.gameObject.SetActive(false);

            //Pays
            label_ville.gameObject.SetActive(false);
            label_ville_valeur.gameObject.SetActive(false);
            _backs.ElementAtOrDefault(5)?.gameObject.SetActive(false);

            //Le président
            label_president.gameObject.SetActive(false);
            label_president_valeur.gameObject.SetActive(false);
            _backs.ElementAtOrDefault(8)?.gameObject.SetActive(false);

            //La salle
            label_salle.gameObject.SetActive(false);
            label_salle_valeur.gameObject.SetActive(false);
            _backs.ElementAtOrDefault(15)?.gameObject.SetActive(false);

            label_competition_nationale_titre.gameObject.SetActive(false);
            label_competition_nationale_valeur.gameObject.SetActive(false);
            _backs.ElementAtOrDefault(3)?.gameObject.SetActive(false);

            //On remplit
            label_ville.Text = Localisation.GetStringFromResources("PAYS") + Localisation.GetColon();
            label_ville_valeur.Text = equipe_nationale.PaysAssocie.NomPays;
            // File.Exists checks the local file system, so a path the service builds for a missing
            // file simply hides the flag.
            string drapeauLink = Pays_SVC.GetDrapeauLink(equipe_nationale.PaysAssocie.Abrev);
            if (File.Exists(drapeauLink))
            {
                //On a un pays a afficher
                image_pays.SetDefaultSizeLogo(Styles.LogoSize.Normal);
                image_pays.SetPath(drapeauLink);
                image_pays.gameObject.SetActive(true);
            }
            else
            {
                image_pays.gameObject.SetActive(false);
            }

            //La renommée
            renommee_equipe.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(_equipe.Renomee).texture);
            // National teams show a single renown, so the world renown pair is hidden; its
            // background row is left as it is.
            renommee_equipe_mondiale.gameObject.SetActive(false);
            label_renomee_mondiale.gameObject.SetActive(false);
            label_renomee.Text = Localisation.GetStringFromResources("EQUIPE_RENOMMEE") + Localisation.GetColon();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// Fills the club-only rows. Each row hides its title, value and background when the club has
    /// no usable data for it.
    /// </summary>
    void RemplirInfosClubs()
    {
        try
        {
            EquipeClub equipe_club = (EquipeClub)_equipe;

            //La salle
            if (equipe_club.Salle != null)
            {
                //Capacité de la salle
                int capacite = EquipesClubs_SVC.RechercherCapaciteSalle(equipe_club);
                label_salle_valeur.Text = equipe_club.Salle.NomSalle;
                label_salle_valeur.Text += " (" + capacite + " " + Localisation.GetStringFromResources("SALLE_PLACES") + ")";
                label_salle.Text = Localisation.GetStringFromResources("SALLE_SALLE") + Localisation.GetColon();
            }
            else
            {
                // A club with no arena hides row 15.
                label_salle.gameObject.SetActive(false);
                label_salle_valeur.gameObject.SetActive(false);
                _backs.ElementAtOrDefault(15)?.gameObject.SetActive(false);
            }

            //La compétition nationale
            if (equipe_club.ChampionnatId > 0)
            {
                label_competition_nationale_titre.Text = Localisation.GetStringFromResources("EQUIPE_COMPETITION_NATIONALE") + Localisation.GetColon();
                List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
                // The whole value is the single tag "#c1", linked to the championship by its id.
                AffichageDesHyperlinks.AjouterUneCompetition("#c1", equipe_club.ChampionnatId, ref hyperlinks, true, false);
                label_competition_nationale_valeur.GetXamlHyperlink("#c1", hyperlinks);
            }
            else
            {
                label_competition_nationale_titre.gameObject.SetActive(false);
                label_competition_nationale_valeur.gameObject.SetActive(false);
                _backs.ElementAtOrDefault(3)?.gameObject.SetActive(false);
            }

            //Date de création
            label_creation.Text = Localisation.GetStringFromResources("EQUIPE_DETAIL_CREATION") + Localisation.GetColon();
            // The year text is set before the check, so for a hidden row the text is simply never
            // seen.
            label_creation_valeur.Text = equipe_club.Creation.ToString();
            // Years before 1800 hide row 4. For example 1750 or an unset 0 is hidden, while 1920
            // is shown.
            if (equipe_club.Creation < 1800)
            {
                label_creation.gameObject.SetActive(false);
                label_creation_valeur.gameObject.SetActive(false);
                _backs.ElementAtOrDefault(4)?.gameObject.SetActive(false);
            }
            //Ville
            label_ville.Text = Localisation.GetStringFromResources("EQUIPE_DETAIL_VILLE") + Localisation.GetColon();

            // The value is built as city, then ", region" when IdRegion is positive and the region
            // is found, then ", country". For example "City, Region, Country".
            Ville ville_club = Villes_SVC.RechercherVilleParId(equipe_club.IdVille);
            if (ville_club != null)
            {
                label_ville_valeur.Text = ville_club.RechercherNomDeLaVille();
                // With no positive IdPays only the city name is shown and the flag is hidden.
                if (ville_club.IdPays > 0)
                {
                    Pays pays = Pays_SVC.RechercherPaysParId(ville_club.IdPays);
                    if (ville_club.IdRegion > 0)
                    {
                        RegionDuPays region = pays.RechercherRegionParId(ville_club.IdRegion);
                        if (region != null)
                        {
                            label_ville_valeur.Text += ", " + region.Nom;
                        }
                    }
                    label_ville_valeur.Text += ", " + pays.NomPays;

                    // The flag is looked up from the country's abbreviation and shown only if the
                    // file exists.
                    string drapeauLink = Pays_SVC.GetDrapeauLink(pays.Abrev);
                    if (File.Exists(drapeauLink))
                    {
                        //On a un pays a afficher
                        image_pays.SetDefaultSizeLogo(Styles.LogoSize.Normal);
                        image_pays.SetPath(drapeauLink);
                        image_pays.gameObject.SetActive(true);
                    }
                    else
                    {
                        image_pays.gameObject.SetActive(false);
                    }
                }
                else
                {
                    image_pays.gameObject.SetActive(false);
                }

            }
            else
            {
                // An unknown city hides row 5 and the flag together.
                label_ville.gameObject.SetActive(false);
                label_ville_valeur.gameObject.SetActive(false);
                image_pays.gameObject.SetActive(false);
                _backs.ElementAtOrDefault(5)?.gameObject.SetActive(false);
            }

            //Le président
            label_president.Text = Localisation.GetStringFromResources("EQUIPE_DETAIL_PRESIDENT") + Localisation.GetColon();
            label_president_valeur.Text = equipe_club.President;
            // A null president, or one of two characters or fewer, hides row 8. So "" or "--" is
            // hidden, while "Abc" is shown.
            if (equipe_club.President == null || equipe_club.President.Length <= 2)
            {
                //Aucune valeur dans nos valeur, on cache le label...
                label_president.gameObject.SetActive(false);
                label_president_valeur.gameObject.SetActive(false);
                _backs.ElementAtOrDefault(8)?.gameObject.SetActive(false);
            }

            //La renommée
            renommee_equipe.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(equipe_club.RenomeeNationale).texture);
            renommee_equipe_mondiale.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(_equipe.Renomee).texture);
            label_renomee.Text = Localisation.GetStringFromResources("EQUIPE_RENOMMEE_NATIONALE") + Localisation.GetColon();
            label_renomee_mondiale.Text = Localisation.GetStringFromResources("EQUIPE_RENOMMEE_MONDIALE") + Localisation.GetColon();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Stripes only the backgrounds still visible, so hidden rows do not break the alternation.
    /// With five backs and back 1 hidden, backs 0 and 3 get the alternate colour and backs 2 and 4
    /// do not.
    /// </summary>
    void CorrigerLesBacksDesLignes()
    {
        try
        {
            int compteur = 0;
            for (int i = 0; i < _backs.Length; i++)
            {
                // isActiveAndEnabled is also false when the panel itself is inactive in the
                // hierarchy. In that case no back is counted and none has its colour changed.
                if (_backs[i].isActiveAndEnabled)
                {
                    if (compteur % 2 == 0)
                    {
                        _backs[i].IsAlternateColor = true;
                    }
                    else
                    {
                        _backs[i].IsAlternateColor = false;
                    }
                    compteur++;
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

    }
    #endregion

    #region IPageBPM
    /// <summary>
    /// This panel does not resize with the screen resolution.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        //Nothing to be done here...
    }
    #endregion

    #region IPageEquipe
    /// <summary>
    /// An overload with arguments, so Unity's per-frame call goes to the empty Update() instead.
    /// Passing refresh = false only loads the team, and Remplir must be called later to draw it.
    /// </summary>
    public void Update(int id_equipe, bool refresh = true)
    {
        _equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
        if (refresh)
        {
            Remplir();
        }
    }
    /// <summary>
    /// Requires Update(int, bool) to have run first; otherwise _equipe is null and this throws
    /// outside any try block.
    /// </summary>
    public int GetIdEquipe()
    {
        return _equipe.IdEquipe;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        // The panel can always be taken out of the centre grid.
        return true;
    }
    #endregion
}
