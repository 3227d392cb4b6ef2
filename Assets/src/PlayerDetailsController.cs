/*
 * Shows the details page of one player: a characteristics grid with a rating and a
 * recent-progression arrow for each attribute, a profile control, and tabs for state, training,
 * interests, contract and scouting report. Init or Update loads the player by id into _joueur and
 * sets up the seven tab headers. Remplir then fills the ratings, profile and contract straight
 * away, but for the other tabs it only decides which ones are visible. The report, training and
 * interests controls are instantiated from prefabs the first time their tab is selected, through
 * tabControl1_SelectionChanged, and are kept until Update drops them for another player. GetState
 * and RemplirBack save and restore the selected tab index, and every Remplir step logs its
 * exceptions through Monitoring instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using LibSVC;
using LibMETIER;
using LibMETIER.Joueurs;

using LibLOCA;

using LibTRANSVERSE.Helper;

using LibMEMOIRE.Partie;

using LibMETIER.IHM;


/// <summary>
/// Unity component whose public fields are wired in the scene or prefab. The same page is reused
/// for successive players, so every fill step must overwrite or clear whatever the previous player
/// left behind.
/// </summary>
public class PlayerDetailsController : MonoBehaviour, LibMETIER.IHM.IPageBPM, LibMETIER.IHM.IPageJoueur
{

    /// <summary>
    /// Each tab is found through its content GameObject with GetTabFromTabObject, so these five tab
    /// objects must be the ones passed to SetTabObjects in Init and Update.
    /// </summary>
    public TabControl tabControl1;
    public GameObject tabItem_rapport, tabitem_etat, tabitem_entrainement, tabItem_contrat, tabitem_interets;

    /// <summary>
    /// The form, morale and profile controls receive the current player through SetJoueur; form and
    /// morale get it only when the state tab is shown.
    /// </summary>
    public PlayerShapeController controle_forme_joueur;
    public PlayerMoraleController controle_moral_joueur;
    public ProfilePlayerController profil_joueur;
    /// <summary>
    /// Section and attribute captions, set again from localisation on every RemplirNotes.
    /// </summary>
    public ExtendedTextController label_attaque;
    public ExtendedTextController label_mental;
    public ExtendedTextController label_defense;
    public ExtendedTextController label_physique;
    public ExtendedTextController label_collectif;
    public ExtendedTextController label_sang_froid;
    public ExtendedTextController label_placement;
    public ExtendedTextController label_influence;
    public ExtendedTextController label_regularite;
    public ExtendedTextController label_experience;
    public ExtendedTextController label_vitesse;
    public ExtendedTextController label_endurance;
    public ExtendedTextController label_detente;
    public ExtendedTextController label_puissance;
    public ExtendedTextController label_acc;
    public ExtendedTextController label_explosivite;
    public ExtendedTextController label_3pts;
    public ExtendedTextController label_2pts;
    public ExtendedTextController label_lf;
    public ExtendedTextController label_dribble;
    public ExtendedTextController label_passe;
    public ExtendedTextController label_drive;
    public ExtendedTextController label_int;
    public ExtendedTextController label_creation;
    public ExtendedTextController label_def_int;
    public ExtendedTextController label_def_ext;
    public ExtendedTextController label_interception;
    public ExtendedTextController label_reb_off;
    public ExtendedTextController label_reb_def;
    public ExtendedTextController label_contre;
    /// <summary>
    /// Rating texts, written by note() with the value and a colour derived from it, or with a dash
    /// for zero.
    /// </summary>
    public ExtendedTextController note_3pts;
    public ExtendedTextController note_2pts;
    public ExtendedTextController note_lf;
    public ExtendedTextController note_dribble;
    public ExtendedTextController note_passe;
    public ExtendedTextController note_drive;
    public ExtendedTextController note_int;
    public ExtendedTextController note_creation;
    public ExtendedTextController note_def_int;
    public ExtendedTextController note_def_ext;
    public ExtendedTextController note_interception;
    public ExtendedTextController note_reb_off;
    public ExtendedTextController note_reb_def;
    public ExtendedTextController note_contre;
    public ExtendedTextController note_vitesse;
    public ExtendedTextController note_endurance;
    public ExtendedTextController note_detente;
    public ExtendedTextController note_puissance;
    public ExtendedTextController note_acc;
    public ExtendedTextController note_explosivite;
    public ExtendedTextController note_collectif;
    public ExtendedTextController note_sang_froid;
    public ExtendedTextController note_placement;
    public ExtendedTextController note_influence;
    public ExtendedTextController note_regularite;
    public ExtendedTextController note_experience;

    /// <summary>
    /// Progression arrows, hidden at the start of every RemplirNotes and switched on again by
    /// note() only for a recent rise or fall.
    /// </summary>
    public ExtendedImageController progression_3pts;
    public ExtendedImageController progression_2pts;
    public ExtendedImageController progression_lf;
    public ExtendedImageController progression_dribble;
    public ExtendedImageController progression_passe;
    public ExtendedImageController progression_drive;
    public ExtendedImageController progression_int;
    public ExtendedImageController progression_creation;
    public ExtendedImageController progression_def_int;
    public ExtendedImageController progression_def_ext;
    public ExtendedImageController progression_interception;
    public ExtendedImageController progression_reb_off;
    public ExtendedImageController progression_reb_def;
    public ExtendedImageController progression_contre;
    public ExtendedImageController progression_vitesse;
    public ExtendedImageController progression_endurance;
    public ExtendedImageController progression_detente;
    public ExtendedImageController progression_puissance;
    public ExtendedImageController progression_acc;
    public ExtendedImageController progression_explosivite;
    public ExtendedImageController progression_collectif;
    public ExtendedImageController progression_sang_froid;
    public ExtendedImageController progression_placement;
    public ExtendedImageController progression_influence;
    public ExtendedImageController progression_regularite;
    public ExtendedImageController progression_experience;

    /// <summary>
    /// Current player, loaded by Init or Update; every fill method reads it, so one of those two
    /// must run first.
    /// </summary>
    public Joueur _joueur;
    /// <summary>
    /// Progression history, reloaded only when the player belongs to the user's team. For other
    /// players it keeps the previous list, which note() does not read for them.
    /// </summary>
    private List<ProgressionJoueur> _progressionsJoueur;

    /// <summary>
    /// Tab controls built lazily. Null means the control is not yet built for the current player,
    /// which is what tabControl1_SelectionChanged tests.
    /// </summary>
    private PlayerTrainingController _entrainement;
    private ReportScoutController _rapportUc;
    /// <summary>
    /// Rebuilt on every fill by RemplirEquipeEtContrat, and null when the player has no contract to
    /// show.
    /// </summary>
    private ContractPlayerController _contrat_uc;
    private InterestPlayerController _interets;

    /// <summary>
    /// Holds the string Design_SVC returns for the player's sex, recomputed on each Init and
    /// Update.
    /// </summary>
    private String femme = String.Empty;

    public PlayerDetailsController()
    {
    }

    /// <summary>
    /// Unity calls this parameterless Update every frame; it is a separate method from Update(int,
    /// bool) below.
    /// </summary>
    void Update()
    {
    }

    /// <summary>
    /// Loads the player and prepares the tabs, but does not fill anything; Remplir or RemplirBack
    /// must follow. Unlike Update, it does not reset the lazily built tab controls.
    /// </summary>
    public void Init(int idj)
    {
        try
        {
            // Records the id in ComparisonPlayerController's consulted list before the lookup, so
            // the id is recorded even if the lookup below throws.
            ComparisonPlayerController.addJoueursConsultes(idj);

            this._joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(idj);

            this.femme = LibSVC.Design.Design_SVC.RechercherStringSexe(this._joueur.EtatCivil.Sexe);

            // Seven headers, paired by position with the seven entries of SetTabObjects;
            // reordering one list requires reordering the other.
            this.tabControl1.SetHeaders(new List<String> {
                Localisation.GetStringFromResources("JOUEUR_DETAIL_CARACTERISTIQUE"),
                Localisation.GetStringFromResources("JOUEUR_DETAIL_PROFIL"),
                Localisation.GetStringFromResources("JOUEUR_ETAT"),
                Localisation.GetStringFromResources("ACCUEIL_ENTRAINEMENT"),
                Localisation.GetStringFromResources("JOUEUR_DETAILS_INTERETS"),
            Localisation.GetStringFromResources("JOUEUR_DETAIL_CONTRAT"),
            Localisation.GetStringFromResources("JOUEUR_DETAIL_RAPPORT")
            });
            // The characteristics and profile tabs get null objects, so GetTabFromTabObject is
            // only ever asked for the other five tabs.
            this.tabControl1.SetTabObjects(null, null, tabitem_etat, tabitem_entrainement, tabitem_interets, tabItem_contrat, tabItem_rapport);
        }
        catch (Exception e)
        {
            // Failures are logged with the type and method name and not rethrown, so the page
            // stays open with whatever was set before the error.
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// With refresh false, only the player and the tab headers change. The ratings and tabs keep
    /// showing the previous content until Remplir is called, except the report, training and
    /// interests controls, which are built again for this player when their tab is selected.
    /// </summary>
    public void Update(int id_joueur, bool refresh = true)
    {
        ComparisonPlayerController.addJoueursConsultes(id_joueur);

        this._joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(id_joueur);
        // The tab controls built for the previous player are dropped, so that selecting a tab
        // (SetHeaders below selects the current one again) builds it for this player.
        this._rapportUc = null;
        this._entrainement = null;
        this._interets = null;

        this.femme = LibSVC.Design.Design_SVC.RechercherStringSexe(this._joueur.EtatCivil.Sexe);

        this.tabControl1.SetHeaders(new List<String> {
                Localisation.GetStringFromResources("JOUEUR_DETAIL_CARACTERISTIQUE"),
                Localisation.GetStringFromResources("JOUEUR_DETAIL_PROFIL"),
                Localisation.GetStringFromResources("JOUEUR_ETAT"),
                Localisation.GetStringFromResources("ACCUEIL_ENTRAINEMENT"),
                Localisation.GetStringFromResources("JOUEUR_DETAILS_INTERETS"),
            Localisation.GetStringFromResources("JOUEUR_DETAIL_CONTRAT"),
            Localisation.GetStringFromResources("JOUEUR_DETAIL_RAPPORT")
            });
        this.tabControl1.SetTabObjects(null, null, tabitem_etat, tabitem_entrainement, tabitem_interets, tabItem_contrat, tabItem_rapport);

        // With refresh, the page refills at once. Remplir passes initControl false, so the
        // controls just dropped stay null until their tab is selected.
        if (refresh)
        {
            this.Remplir();
        }
    }

    /// <summary>
    /// Throws NullReferenceException if called before Init or Update has loaded a player.
    /// </summary>
    public int GetIdJoueur()
    {
        return this._joueur.EtatCivil.IdJoueur;
    }

    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();
        // Only the selected tab index is saved, under the key tabControl1, which RemplirBack reads
        // back.
        state.AddVariableToRemember("tabControl1", this.tabControl1.SelectedIndex);

        return state;
    }

    public void RemplirBack(StateUserControl state)
    {
        try
        {
            // Remplir runs before the index is restored, so tab visibility is already decided for
            // this player when the saved tab is selected again. A missing key, or a value
            // Convert.ToInt32 rejects, ends in the catch below after the page has been filled.
            this.Remplir();

            this.tabControl1.SelectedIndex = Convert.ToInt32(state.VariablesToRemember["tabControl1"]);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public bool CanStillBeDisplayed()
    {
        // The decision is delegated entirely to IsJoueurCliquable for the current player.
        return HyperlinkActiveJoueurConverter.IsJoueurCliquable(this._joueur);
    }

    public void Remplir()
    {
        try
        {
            // Each step has its own try/catch, so a failure in one still lets the later ones run.
            // RemplirScout, RemplirInterets and RemplirEntrainement given false only set tab
            // visibility, while RemplirEtatJoueur fills the form and morale controls either way.
            RemplirNotes();
            RemplirEquipeEtContrat();
            RemplirProfil();
            RemplirScout(false);
            RemplirInterets(false);
            RemplirEtatJoueur(false);
            RemplirEntrainement(false);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public void RemplirEtatJoueur(bool initControl = true)
    {
        try
        {
            int id_equipe = this._joueur.EtatCivil.IdEquipe;

            // The state tab shows only for a player on a playable team who is either on the user's
            // team or, when the user has a national team (EquipeNationaleId > 0), on that team's
            // player list. id_equipe 0 short-circuits before any team lookup. Example: a player of
            // another club with EquipeNationaleId 0 fails the id_equipe != Equipe_id branch, so
            // the tab is hidden.
            if (id_equipe == 0 || !LibSVC.Equipes.Equipes_SVC.EstCeQuUneEquipeEstJouable(LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe)) ||
                (id_equipe != Partie_Memoire.Equipe_id && (Partie_Memoire.EquipeNationaleId == 0 || (Partie_Memoire.EquipeNationaleId > 0 && !LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(Partie_Memoire.EquipeNationaleId).ListeJoueurs.Contains(this._joueur.EtatCivil.IdJoueur)))))
            {
                // Returning here leaves the form and morale controls holding whatever player they
                // had before.
                this.tabControl1.GetTabFromTabObject(tabitem_etat).IsVisible = false;
                return;
            }

            this.tabControl1.GetTabFromTabObject(tabitem_etat).IsVisible = true;
            this.controle_forme_joueur.SetJoueur(this._joueur);
            this.controle_moral_joueur.SetJoueur(this._joueur);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RemplirEntrainement(bool initControl = true)
    {
        try
        {
            int id_equipe = this._joueur.EtatCivil.IdEquipe;

            // Training shows only for the user's own team. The id_equipe <= 0 test also hides it
            // when the user has no team (Equipe_id 0) and the player is teamless, where the two
            // ids would otherwise match.
            if (id_equipe != Partie_Memoire.Equipe_id || id_equipe <= 0)
            {
                this.tabControl1.GetTabFromTabObject(tabitem_entrainement).IsVisible = false;
                return;
            }

            Tab t = this.tabControl1.GetTabFromTabObject(tabitem_entrainement);
            t.IsVisible = true;


            if (initControl)
            {
                // The tab is cleared first so that a rebuild never leaves two training controls
                // stacked.
                GameController.This.Prefabs.ClearChildren(t.TabContent);
                this._entrainement = Instantiate(GameController.This.Prefabs.PlayerTrainings).GetComponent<PlayerTrainingController>();

                // ResetTransformStretch runs before SetParent with worldPositionStays false, so
                // the control keeps that reset local layout inside the tab.
                GameController.This.Prefabs.ResetTransformStretch(this._entrainement.gameObject);
                this._entrainement.transform.SetParent(t.TabContent.transform, false);

                this._entrainement.SetJoueur(this._joueur);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RemplirProfil()
    {
        try
        {
            this.profil_joueur.SetJoueur(this._joueur);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RemplirEquipeEtContrat()
    {
        try
        {
            Tab t = this.tabControl1.GetTabFromTabObject(tabItem_contrat);
            // The tab content is cleared first, so refilling the page does not stack a second
            // copy nor keep the previous player's contract.
            GameController.This.Prefabs.ClearChildren(t.TabContent);

            // The contract control is always instantiated, because only after Remplir does it say
            // whether a contract should be shown. When it should not, the object is destroyed
            // instead of being attached to the tab.
            this._contrat_uc = Instantiate(GameController.This.Prefabs.PlayerContract).GetComponent<ContractPlayerController>();
            this._contrat_uc.Init(this._joueur);
            this._contrat_uc.Remplir();

            if (this._contrat_uc._afficher_contrat)
            {
                t.IsVisible = true;

                GameController.This.Prefabs.ResetTransformStretch(this._contrat_uc.gameObject);
                this._contrat_uc.transform.SetParent(t.TabContent.transform, false);
            }
            else
            {
                t.IsVisible = false;
                Destroy(this._contrat_uc.gameObject);
                // Cleared after Destroy so the field does not keep a reference to the destroyed
                // control.
                this._contrat_uc = null;
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RemplirInterets(bool initControl = true)
    {
        try
        {
            Tab t = this.tabControl1.GetTabFromTabObject(tabitem_interets);

            // Interests apply only when the player has Statut 1 and no team, the user has a club,
            // and that club's TypeRecrutement is 2; if any part fails, the tab is hidden.
            // Equipe_id > 0 is tested before the club lookup, so no lookup is made with id 0.
            if (_joueur.Statut == 1 && this._joueur.EtatCivil.IdEquipe == 0 && Partie_Memoire.Equipe_id > 0 && LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).TypeRecrutement == 2)
            {
                // A player who already has a signed contract gets no interests tab, even when the
                // conditions above hold.
                if (LibSVC.Contrats.Contrats_SVC.rechercherContratSigneJoueur(this._joueur.EtatCivil.IdJoueur) != null)
                {
                    t.IsVisible = false;
                    return;
                }

                t.IsVisible = true;

                if (initControl)
                {
                    GameController.This.Prefabs.ClearChildren(t.TabContent);
                    this._interets = Instantiate(GameController.This.Prefabs.PlayerInterests).GetComponent<InterestPlayerController>();
                    this._interets.Init(this._joueur);

                    GameController.This.Prefabs.ResetTransformStretch(this._interets.gameObject);
                    this._interets.transform.SetParent(t.TabContent.transform, false);

                    // This Remplir runs after the control is parented, unlike the contract
                    // control, which is filled before it is attached.
                    this._interets.Remplir();
                }
            }
            else
            {
                t.IsVisible = false;
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RemplirNotes()
    {
        try
        {
            // All arrows are hidden first because note() only ever switches arrows on; without
            // this, a previous player's arrow would stay visible.
            CacherToutesLesProgressions();

            // Same team test as in note(), so the list is loaded whenever note() may read it.
            if (this._joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id)
            {
                _progressionsJoueur = LibSVC.Joueurs.Progression_Joueur_SVC.RechercherLaProgressionDUnJoueur(_joueur.EtatCivil.IdJoueur);
            }

            this.label_attaque.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_ATTAQUE");
            this.label_mental.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_MENTAL");
            this.label_defense.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_DEFENSE");
            this.label_physique.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_PHYSIQUE");
            this.label_collectif.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_COLLECTIF");
            this.label_sang_froid.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_SANG");
            this.label_placement.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_PLACEMENT");
            this.label_influence.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_INFLUENCE");
            this.label_regularite.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_REGULARITE");
            this.label_experience.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_EXP");
            this.label_vitesse.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_VITESSE");
            this.label_endurance.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_END");
            this.label_detente.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_DETENTE");
            this.label_puissance.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_PUISSANCE");
            this.label_acc.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_ACC");
            this.label_explosivite.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_EXPLOSIVITE");
            this.label_3pts.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_3P");
            this.label_2pts.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_2P");
            this.label_lf.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_LF");
            this.label_dribble.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_DRIBBLE");
            this.label_passe.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_PASSE");
            this.label_drive.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_DRIVE");
            this.label_int.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_INT");
            this.label_creation.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_CREATION");
            this.label_def_int.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_DEF_INT");
            this.label_def_ext.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_DEF_EXT");
            this.label_interception.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_INTER");
            this.label_reb_off.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_REB_OFF");
            this.label_reb_def.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_REB_DEF");
            this.label_contre.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_CONTRE");

            // caractéristiques techniques
            note(this._joueur.TroisPts, this.note_3pts, this.progression_3pts, 6);
            // The last argument is the characteristic code compared with
            // ProgressionJoueur.TypeCaracteristique. The 26 calls use codes 0 to 25, each once, so
            // swapping two codes would show one attribute's arrow on another.
            note(this._joueur.DeuxPts, this.note_2pts, this.progression_2pts, 7);
            note(this._joueur.LF, this.note_lf, this.progression_lf, 8);
            note(this._joueur.Dribble, this.note_dribble, this.progression_dribble, 9);
            note(this._joueur.Passe, this.note_passe, this.progression_passe, 10);
            note(this._joueur.Penetration, this.note_drive, this.progression_drive, 11);
            note(this._joueur.TirInterieur, this.note_int, this.progression_int, 12);
            note(this._joueur.Creation, this.note_creation, this.progression_creation, 25);
            note(this._joueur.DefenseInt, this.note_def_int, this.progression_def_int, 1);
            note(this._joueur.DefenseExt, this.note_def_ext, this.progression_def_ext, 2);
            note(this._joueur.Interception, this.note_interception, this.progression_interception, 3);
            note(this._joueur.RebondOff, this.note_reb_off, this.progression_reb_off, 4);
            note(this._joueur.RebondDef, this.note_reb_def, this.progression_reb_def, 5);
            note(this._joueur.Contre, this.note_contre, this.progression_contre, 13);

            // caractéristiques physiques
            note(this._joueur.Vitesse, this.note_vitesse, this.progression_vitesse, 17);
            note(this._joueur.Endurance, this.note_endurance, this.progression_endurance, 18);
            note(this._joueur.Detente, this.note_detente, this.progression_detente, 19);
            note(this._joueur.Puissance, this.note_puissance, this.progression_puissance, 20);
            note(this._joueur.Acc, this.note_acc, this.progression_acc, 21);
            note(this._joueur.Explosivite, this.note_explosivite, this.progression_explosivite, 22);

            // caractéristiques mentales
            note(this._joueur.Collectif, this.note_collectif, this.progression_collectif, 16);
            note(this._joueur.SangFroid, this.note_sang_froid, this.progression_sang_froid, 14);
            note(this._joueur.Placement, this.note_placement, this.progression_placement, 0);
            note(this._joueur.Influence, this.note_influence, this.progression_influence, 23);
            note(this._joueur.Regularite, this.note_regularite, this.progression_regularite, 15);
            note(this._joueur.Experience, this.note_experience, this.progression_experience, 24);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Covers all 26 arrow fields; a new arrow field needs a line here too, or it would keep its
    /// previous state.
    /// </summary>
    private void CacherToutesLesProgressions()
    {
        try
        {
            this.progression_2pts.gameObject.SetActive(false);
            this.progression_3pts.gameObject.SetActive(false);
            this.progression_acc.gameObject.SetActive(false);
            this.progression_collectif.gameObject.SetActive(false);
            this.progression_contre.gameObject.SetActive(false);
            this.progression_creation.gameObject.SetActive(false);
            this.progression_def_ext.gameObject.SetActive(false);
            this.progression_def_int.gameObject.SetActive(false);
            this.progression_detente.gameObject.SetActive(false);
            this.progression_dribble.gameObject.SetActive(false);
            this.progression_drive.gameObject.SetActive(false);
            this.progression_endurance.gameObject.SetActive(false);
            this.progression_experience.gameObject.SetActive(false);
            this.progression_explosivite.gameObject.SetActive(false);
            this.progression_influence.gameObject.SetActive(false);
            this.progression_int.gameObject.SetActive(false);
            this.progression_interception.gameObject.SetActive(false);
            this.progression_lf.gameObject.SetActive(false);
            this.progression_passe.gameObject.SetActive(false);
            this.progression_placement.gameObject.SetActive(false);
            this.progression_puissance.gameObject.SetActive(false);
            this.progression_reb_def.gameObject.SetActive(false);
            this.progression_reb_off.gameObject.SetActive(false);
            this.progression_regularite.gameObject.SetActive(false);
            this.progression_sang_froid.gameObject.SetActive(false);
            this.progression_vitesse.gameObject.SetActive(false);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RemplirScout(bool initControl = true)
    {
        try
        {
            // Runs before the report lookup, so the lookup can find any report this call produces.
            LibSVC.Scouting.Scouting_SVC.ScouterUnJoueurSiNecessaire(this._joueur);

            Tab t = this.tabControl1.GetTabFromTabObject(tabItem_rapport);

            LibMETIER.Scouting.RapportScouting r = LibSVC.Scouting.Scouting_SVC.RechercherLeRapportDunJoueur(this._joueur.EtatCivil.IdJoueur);

            // Visibility follows the report lookup alone. With initControl false, an existing
            // _rapportUc, if there is one, is left unchanged.
            if (r != null)
            {
                t.IsVisible = true;

                if (initControl)
                {
                    GameController.This.Prefabs.ClearChildren(t.TabContent);
                    this._rapportUc = Instantiate(GameController.This.Prefabs.PlayerScoutReport).GetComponent<ReportScoutController>();

                    this._rapportUc.Init(r, _joueur);
                    // The prefab instance is activated explicitly before it is parented and
                    // filled.
                    this._rapportUc.gameObject.SetActive(true);

                    GameController.This.Prefabs.ResetTransformStretch(this._rapportUc.gameObject);
                    this._rapportUc.transform.SetParent(t.TabContent.transform, false);

                    this._rapportUc.Remplir();
                }
            }
            else
            {
                t.IsVisible = false;
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void tabControl1_SelectionChanged(int index)
    {
        // Tab content loads lazily: each control is built once per player, when its tab is first selected,
        // and reused afterwards. The report branch does not check IsVisible, because RemplirScout
        // looks the report up again and hides the tab if there is none.
        if (this.tabControl1.SelectedTab.TabObject == this.tabItem_rapport)
        {
            if (this._rapportUc == null)
            {
                this.RemplirScout(true);
            }
        }
        else if (this.tabControl1.SelectedTab.TabObject == this.tabitem_entrainement && this.tabControl1.SelectedTab.IsVisible)
        {
            if (this._entrainement == null)
            {
                this.RemplirEntrainement(true);
            }
        }
        else if (this.tabControl1.SelectedTab.TabObject == this.tabitem_interets && this.tabControl1.SelectedTab.IsVisible)
        {
            if (this._interets == null)
            {
                this.RemplirInterets(true);
            }
        }
    }

    /// <summary>
    /// Writes one rating. A 0 shows a dash in the disabled colour with no arrow. Other values are
    /// clamped to the range 1 to 20 × COEFFICIENT_MULTIPLICATEUR_DES_NOTES, logged when clamped,
    /// then coloured and printed from the clamped value.
    /// </summary>
    public void note(int note, ExtendedTextController t, ExtendedImageController path_progression, byte type_attribut)
    {
        if (note == 0)
        {
            t.TextColor = GameController.This.StylesResources.ColorTextButtonDisabled;
            t.Text = "-";
        }
        else
        {
            // The upper bound is 20 scaled by the coefficient and converted to int; with
            // coefficient c, a note of 20c + 3 is displayed as 20c.
            if (note > 20d * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES)
            {
                note = Convert.ToInt32(20d * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES);
                Monitoring.Exception(null, "joueur_detail : La note était plus grande que 20 : " + t.ToString());
            }
            else if (note < 1)
            {
                // Only negative values reach here, since 0 was handled above; for example, -4 is
                // shown as 1.
                note = 1;
                Monitoring.Exception(null, "joueur_detail : La note était plus petite que 1 : " + t.ToString());
            }

            t.TextColor = LibTRANSVERSE.Helper.Couleurs.GetCouleurFromNote(note, Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES);
            t.Text = note.ToString();

            // Arrows appear only for players of the user's team, the same condition under which
            // RemplirNotes loaded _progressionsJoueur, plus a positive team id.
            if (this._joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id && this._joueur.EtatCivil.IdEquipe > 0)
            {
                // Keeps only the entries for this characteristic with TypeValeur 0, newest first;
                // only the newest entry decides the arrow.
                List<ProgressionJoueur> progressions = _progressionsJoueur.Where(u => u.TypeCaracteristique == type_attribut && u.TypeValeur == 0).OrderByDescending(u => u.Date).ToList();

                // The arrow shows only if the newest entry is less than 15 days old: dated 10 days
                // before DateActuelle it shows, but at exactly 15 days it does not.
                if (progressions.Count > 0 && Partie_Memoire.DateActuelle - progressions[0].Date < TimeSpan.FromDays(15))
                {

                    // TypeEvolution 0 shows the up sprite and 1 the down sprite; any other value
                    // leaves the arrow hidden by CacherToutesLesProgressions.
                    switch (progressions[0].TypeEvolution)
                    {
                        case 0:
                            path_progression.SetPath(GameController.This.Sprites.Standings_Progression_UP.texture);
                            path_progression.gameObject.SetActive(true);
                            break;

                        case 1:
                            path_progression.SetPath(GameController.This.Sprites.Standings_Progression_DOWN.texture);
                            path_progression.gameObject.SetActive(true);
                            break;
                    }
                }
            }
        }
    }

    public void note2(double note, ExtendedTextController t, Sprite path_progression, byte type_attribut)
    {
        // Math.Round by default sends halves to the even integer, so 12.5 shows 12 and 13.5 shows
        // 14. Unlike note(), this does not clamp, show a dash for 0, or touch an arrow.
        int note_2 = Convert.ToInt32(Math.Round(note));
        t.TextColor = LibTRANSVERSE.Helper.Couleurs.GetCouleurFromNote(note_2, Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES);
        t.Text = note_2.ToString();
    }

    public override String ToString()
    {
        // A fixed name, the same for every player shown.
        return "details_joueurs";
    }

    public bool CanBeRemovedFromGridCenter()
    {
        // Always true, whatever the player.
        return true;
    }
}
