/*
 * Plays a draft live: Init loads the current year's registered players and pick order for the
 * competition, sets up the grid columns and starts Timer1_Tick. That coroutine handles one pick
 * per second, letting Drafts_SVC choose for other teams and adding each pick as a row, until it
 * reaches a pick owned by the user's club. It then stops and opens a choice window whose callback,
 * SelectElement, records the pick, advances _position_actuelle and restarts the coroutine. After
 * the last pick the continue button appears; its handler sends a league message and closes the
 * window.
 */
using LibSVC.Competitions;
using Assets.Scripts.UIElements;

using LibLOCA;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibSVC.Competitions.Clubs;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class SimulationDraftController : MonoBehaviour
{
    #region Controls
    public ExtendedButton button_continuer;
    public Datagrid dataGrid1;
    public ExtendedTextController textBlock35;
    public ExtendedImageController image_logo;
    #endregion

    #region Private fields
    /// <summary>
    /// Row models in pick order; the last element is the row scrolled into view after each pick.
    /// </summary>
    public List<ListDatagridPicks> _Data;
    /// <summary>
    /// Index into listeDraftPicks of the next pick to play; it advances after each pick, whether
    /// automatic or chosen by the user.
    /// </summary>
    int _position_actuelle;
    /// <summary>
    /// Pick order for the current game year, loaded in Init; SelectElement writes user choices back
    /// into it.
    /// </summary>
    List<DraftPick> listeDraftPicks;
    /// <summary>
    /// Players registered for the draft, shared by the automatic picks and the user's choice
    /// window.
    /// </summary>
    List<JoueurAptitudes> listeaptitudes;
    Competition _competition;
    List<Joueur> _joueursRestants = new List<Joueur>();
    #endregion


    #region Public properties
    /// <summary>
    /// Handle of the running Timer1_Tick coroutine, kept so the choice step and the continue button
    /// can stop it.
    /// </summary>
    public Coroutine Timer1
    {
        get;
        set;
    }
    #endregion

    public void Init(int idl)
    {
        try
        {
            _competition = Competitions_SVC.RechercherCompetitionParId(idl);
            button_continuer.gameObject.SetActive(false);
            textBlock35.Text = Localisation.GetStringFromResources("DRAFT_TITRE");

            // Both lists use the year of the current game date, so the draft played is that
            // year's.
            listeaptitudes = Drafts_SVC.RechercherJoueursInscritsALaDraft(_competition.Id, Partie_Memoire.DateActuelle.Year);
            listeDraftPicks = Drafts_SVC.RechercherDraftPicks(_competition.Id, Partie_Memoire.DateActuelle.Year);

            // Suffix derived from the competition's gender, appended to several resource keys so
            // player labels and tooltips use the matching text.
            string sexeQuery = Design_SVC.RechercherStringSexe(_competition.Sexe);



            // The nine headers and tooltips follow the column order; the third header is empty
            // because that column shows only the team logo.
            string[] ColumnNames =
            {
            Localisation.GetStringFromResources("TRADE_DRAFT_POSITION"),
            Localisation.GetStringFromResources("TRADE_DRAFT_TOUR"),
            string.Empty,
            Localisation.GetStringFromResources("RECHERCHER_CLUB_NOM_EQUIPE"),
            Localisation.GetStringFromResources("JOUEUR_DETAIL_NOM_JOUEUR"+sexeQuery),
            Localisation.GetStringFromResources("LISTE_COLONNE_POSTE"),
            Localisation.GetStringFromResources("JOUEUR_DETAIL_LABEL_TAILLE"),
            Localisation.GetStringFromResources("LISTE_NAT"),
            Localisation.GetStringFromResources("DRAFT_EQUIPE_ORIGINE")
            };
            string[] ColumnTooltips =
            {
            Localisation.GetStringFromResources("TRADE_DRAFT_POSITION_TOOL"),
            Localisation.GetStringFromResources("TRADE_DRAFT_TOUR_TOOL") ,
            Localisation.GetStringFromResources("EQUIPE_LOGO_TOOLTIP") ,
            Localisation.GetStringFromResources("RECHERCHER_CLUB_NOM_EQUIPE") ,
            Localisation.GetStringFromResources("DRAFT_NOM_DU_JOUEUR"+sexeQuery) ,
            Localisation.GetStringFromResources("JOUEUR_DETAIL_POSTE_JOUEUR"+sexeQuery) ,
            Localisation.GetStringFromResources("JOUEUR_DETAIL_TAILLE_JOUEUR"+sexeQuery) ,
            Localisation.GetStringFromResources("JOUEUR_DETAIL_NATIONALITE_JOUEUR"+sexeQuery) ,
            Localisation.GetStringFromResources("DRAFT_EQUIPE_ORIGINE_TOOL"+sexeQuery)
            };

            dataGrid1.gameController = this.GameController();
            dataGrid1.ClearColumns();

            // AjouterLigne adds one cell per column in this same order without naming the column,
            // so the two lists must stay aligned.
            dataGrid1.AddColumn("columnPosition", ColumnNames[0], ColumnTooltips[0], false, Assets.Scripts.UIElements.SizeTypes.Custom, 45, 0, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnTour", ColumnNames[1], ColumnTooltips[1], false, Assets.Scripts.UIElements.SizeTypes.Custom, 45, 0, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnLogoTeam", ColumnNames[2], ColumnTooltips[2], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnNameTeam", ColumnNames[3], ColumnTooltips[3], false, Assets.Scripts.UIElements.SizeTypes.Star, 120, 0, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnNamePlayer", ColumnNames[4], ColumnTooltips[4], false, Assets.Scripts.UIElements.SizeTypes.Star, 120, 0, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnPositionPlayer", ColumnNames[5], ColumnTooltips[5], false, Assets.Scripts.UIElements.SizeTypes.Custom, 85, 0, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnHeight", ColumnNames[6], ColumnTooltips[6], false, Assets.Scripts.UIElements.SizeTypes.Custom, 85, 0, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnNationality", ColumnNames[7], ColumnTooltips[7], false, Assets.Scripts.UIElements.SizeTypes.Auto, 45, 0, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnNameOriginalTeam", ColumnNames[8], ColumnTooltips[8], false, Assets.Scripts.UIElements.SizeTypes.Star, 120, 0, true, SortType.Ascending, false);

            button_continuer.SetText(Localisation.GetStringFromResources("SUIVANT"), true);

            // The row list and grid are reset before the timer starts, so only picks played from
            // here appear.
            _Data = new List<ListDatagridPicks>();
            dataGrid1.ClearRows();

            Timer1 = StartCoroutine(Timer1_Tick());

            image_logo.SetDefaultSizeLogo(Styles.LogoSize.Normal);
            image_logo.SetupCompetition(_competition, true, false);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    IEnumerator Timer1_Tick()
    {
        bool loop = true;

        while (loop)
        {
            // Each pass waits one second, so picks appear one per second.
            yield return new WaitForSeconds(1f);
            // Plays every pick loaded in listeDraftPicks, however many there are.
            if (_position_actuelle < listeDraftPicks.Count)
            {
                // A pick held by the user's club pauses the loop and hands control to the choice
                // window; the position is not advanced here, because SelectElement advances it.
                if (listeDraftPicks[_position_actuelle].idt == Partie_Memoire.Equipe_id)
                {
                    DemanderChoixUtilisateur();
                    loop = false;
                }
                else
                {
                    DraftPick pick = listeDraftPicks[_position_actuelle];
                    // The pick and the shared player list are passed by ref, so the service can
                    // replace both while choosing a player for this pick.
                    Drafts_SVC.ChoisirJoueurDraft(ref listeaptitudes, ref pick, true);
                    AjouterLigne(pick);
                    _position_actuelle++;
                    // Scrolls to the newest row so the latest pick stays visible.
                    dataGrid1.ScrollToElement(_Data[_Data.Count - 1]);
                }
            }
            else
            {
                // Once every pick has been played, the loop ends and the continue button appears.
                button_continuer.gameObject.SetActive(true);
                loop = false;
            }
        }
        yield return null;
    }

    void DemanderChoixUtilisateur()
    {
        try
        {
            // Stops the timer coroutine so no further tick runs while the user chooses;
            // SelectElement starts a new one.
            if (Timer1 != null)
            {
                StopCoroutine(Timer1);
            }

            DraftPick pick = listeDraftPicks[_position_actuelle];
            GameObject goPerso = GameObject.Instantiate(this.GameController().Prefabs.ChoiceUserDraft) as GameObject;

            ChoiceUserDraftController cud = goPerso.GetComponent<ChoiceUserDraftController>();
            // The choice window gets the pick by ref, the shared player list, and SelectElement as
            // the callback to call with the completed pick.
            cud.Init(ref pick, listeaptitudes, SelectElement);
            // With hideAllBelow false, the draft grid stays visible under the choice window.
            this.GameController().AddWindowOver(goPerso, cud, hideAllBelow: false);



        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Callback from the choice window: stores the returned pick at the current position, adds its
    /// row, advances to the next pick and restarts the timer, which waits one second before the
    /// next pick.
    /// </summary>
    public void SelectElement(DraftPick pick)
    {
        listeDraftPicks[_position_actuelle] = pick;
        DraftPick dp = listeDraftPicks[_position_actuelle];
        AjouterLigne(dp);
        dataGrid1.ScrollToElement(_Data[_Data.Count - 1]);
        _position_actuelle++;
        Timer1 = StartCoroutine(Timer1_Tick());
    }

    /// <summary>
    /// Builds the row model and adds cells in column order: position, round, logo, team, player,
    /// position, height, flag and origin team. Each text cell also receives a second value, such as
    /// the raw height beside its formatted string.
    /// </summary>
    private void AjouterLigne(DraftPick ddp)
    {
        try
        {
            ListDatagridPicks ldp = new ListDatagridPicks(ddp);
            RowData Row1 = dataGrid1.AddRow(ldp, null);

            Row1.AddCellText(ldp.DraftPickObjet.position.ToString(), false, ldp.DraftPickObjet.position, true);
            Row1.AddCellText(ldp.DraftPickObjet.tour.ToString(), false, ldp.DraftPickObjet.tour, true);
            Row1.AddCellImageTeam(ldp.EquipeQuiDrafte, Styles.LogoSize.Normal);
            Row1.AddCellText(ldp.EquipeQuiDrafte.NomCourtEquipe, false, ldp.EquipeQuiDrafte.NomCourtEquipe, true);
            Row1.AddCellText(((JoueurEtatCivil)ldp.JoueurObjet.EtatCivil).NomComplet, false, ((JoueurEtatCivil)ldp.JoueurObjet.EtatCivil).NomComplet, true);
            Row1.AddCellText(ldp.PosteJoueurStr, false, ldp.JoueurObjet.Aptitudes.AptitudePrincipale, true);
            Row1.AddCellText(ldp.TailleJoueurStr, false, ((JoueurEtatCivil)ldp.JoueurObjet.EtatCivil).Taille, true);
            Row1.AddCellImageFlag(ldp.PaysObjet, Styles.LogoSize.Normal);
            // An unknown origin team gives an empty cell instead of a name.
            Row1.AddCellText(ldp.EquipeOrigine != null ? ldp.EquipeOrigine.NomCourtEquipe : string.Empty, false, ldp.EquipeOrigine != null ? ldp.EquipeOrigine.NomCourtEquipe : string.Empty, true);

            // _Data gets the model only when every cell was added; a failure is logged and the
            // model is not kept.
            _Data.Add(ldp);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " >  " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Continue handler: stops any running timer and sends a league message dated at the current
    /// game date with that date's year. It then refreshes which controls are displayed and removes
    /// this window through RemoveWindowOver.
    /// </summary>
    public void button3_choisir_Click()
    {
        try
        {
            if (Timer1 != null)
            {
                StopCoroutine(Timer1);
            }
            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_LIGUE"), Localisation.GetStringFromResources("TITRE_MESSAGE_99_0"), 99, string.Empty, Partie_Memoire.DateActuelle.Year, 44, 0, 0, 0, 0, 0, 0);
            
            ControlsToDisplay.GererLesControlesAAfficher();

            this.GameController().RemoveWindowOver(gameObject);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
}
