/*
 * Shows the entraineur, preparateur, kine and three scout slots of the player's club on a Unity
 * page, and lets the user hire, dismiss or extend each member. Awake binds every slot's hire,
 * dismiss and extend buttons to three shared handlers. Init stores the team id and gives each
 * slot's three buttons a common numeric tag. Remplir loads the staff record into _staff and fills
 * or blanks every slot. The handlers read the tag to pick the slot and ask for confirmation in a
 * popup; the confirmation callbacks call the staff and finance services and then run Remplir
 * again. Every handler reads _staff, so Remplir must have run before any button is clicked.
 */
using System;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Humains;
using LibMETIER.IHM;
using LibMETIER.Matchs;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Devises;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Equipes.Staffs;
using LibSVC.Geographie;
using LibSVC.Humains;
using LibSVC.Matchs;
using LibTRANSVERSE.Helper;


using UnityEngine;
using UnityEngine.UI;

/// <summary>
///   ///IHM représentant le staff d'un club
/// </summary>
public class SummaryStaffController : MonoBehaviour, IPageBPM
{
    #region Attributs

    /// <summary>
    /// id de l'équipe
    /// </summary>
    private int _idEquipe;

    /// <summary>
    /// le staff de l'équipe
    /// </summary>
    private Staff _staff;
    #endregion

    #region champs IHM
    /// <summary>
    /// Header label; Remplir picks its resource key by appending the femme suffix, so the text
    /// follows the team's sex value.
    /// </summary>
    public ExtendedTextController label1;
    /// <summary>
    /// Each slot uses the same set of widgets, which Remplir fills. The "_s" label gets the annual
    /// salary, "_r" gets the renown or the vacant-post text, and "_l" gets the contract end date.
    /// The titre label gets the role, plus the member's name when the slot is filled.
    /// </summary>
    public ExtendedTextController label_s_preparateur;
    public ExtendedTextController titre_preparateur;
    public ExtendedTextController label_r_preparateur;
    public ExtendedTextController label_l_preparateur;
    public ExtendedImageController photo_preparateur;
    public ExtendedImageController image_pays_preparateur;
    public ExtendedTextController textblock_age_preparateur;
    /// <summary>
    /// Shown only when the slot is filled and hidden when it is vacant, in every Remplir pass.
    /// </summary>
    public GameObject grid_preparateur_avec;
    /// <summary>
    /// The opposite of the grid above: Remplir activates it only when the slot is vacant.
    /// </summary>
    public ExtendedButton bouton_engager_preparateur;

    /// <summary>
    /// Remplir enables this button only while fewer than 730 days of contract remain.
    /// </summary>
    public ExtendedButton bouton_preparateur_prolonger;
    public ExtendedButton bouton_preparateur_licencier;

    public ExtendedTextController label_s_kine;
    public ExtendedTextController titre_kine;
    public ExtendedTextController label_r_kine;
    public ExtendedTextController label_l_kine;
    public ExtendedTextController textblock_age_kine;
    public ExtendedImageController photo_kine;
    public ExtendedImageController image_pays_kine;
    public GameObject grid_kine_avec;
    public ExtendedButton bouton_engager_kine;
    public ExtendedButton bouton_kine_prolonger;
    public ExtendedButton bouton_kine_licencier;

    public ExtendedTextController titre_entraineur;
    public ExtendedTextController label_r_entraineur;
    public ExtendedTextController label_s_entraineur;
    public ExtendedTextController label_l_entraineur;
    public ExtendedTextController textblock_age_entraineur;
    public ExtendedImageController photo_entraineur;
    public ExtendedImageController image_pays_entraineur;
    public GameObject grid_entraineur_avec;
    public ExtendedButton bouton_engager_entraineur;
    public ExtendedButton bouton_entraineur_prolonger;
    public ExtendedButton bouton_entraineur_licencier;

    public ExtendedTextController titre_scout1;
    public ExtendedTextController label_r_scout1;
    public ExtendedTextController label_s_scout1;
    public ExtendedTextController label_l_scout1;
    public ExtendedTextController textblock_age_scout1;
    public ExtendedImageController photo_scout1;
    public ExtendedImageController image_pays_scout1;
    public GameObject grid_scout1_avec;
    public ExtendedButton bouton_engager_scout1;
    public ExtendedButton bouton_scout1_prolonger;
    public ExtendedButton bouton_scout1_licencier;

    public ExtendedTextController titre_scout2;
    public ExtendedTextController label_r_scout2;
    public ExtendedTextController label_s_scout2;
    public ExtendedTextController label_l_scout2;
    public ExtendedTextController textblock_age_scout2;
    public ExtendedImageController photo_scout2;
    public ExtendedImageController image_pays_scout2;
    public GameObject grid_scout2_avec;
    public ExtendedButton bouton_engager_scout2;
    public ExtendedButton bouton_scout2_prolonger;
    public ExtendedButton bouton_scout2_licencier;

    public ExtendedTextController titre_scout3;
    public ExtendedTextController label_r_scout3;
    public ExtendedTextController label_s_scout3;
    public ExtendedTextController label_l_scout3;
    public ExtendedTextController textblock_age_scout3;
    public ExtendedImageController photo_scout3;
    public ExtendedImageController image_pays_scout3;
    public GameObject grid_scout3_avec;
    public ExtendedButton bouton_engager_scout3;
    public ExtendedButton bouton_scout3_prolonger;
    public ExtendedButton bouton_scout3_licencier;

    #endregion

    #region Constructeurs


    #endregion

    #region Méthodes

    /// <summary>
    /// Init de page
    /// </summary>
    /// <param name="id_equipe">id équipe</param>
    public void Init(int id_equipe)
    {
        try
        {
            // Only _idEquipe comes from the argument. The team lookups in Init and Remplir use
            // Partie_Memoire.Equipe_id instead.
            _idEquipe = id_equipe;
            // Turns the team's Sexe into a string suffix kept in femme. Remplir appends it to the
            // header resource key, so the same page can load a different text variant per team
            // type.
            femme = Design_SVC.RechercherStringSexe(Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).Sexe);
            // Titles start as the bare role text. Remplir appends a colon and the member's full
            // name when the slot is filled.
            titre_kine.Text = Localisation.GetStringFromResources("STAFF_KINE");
            titre_entraineur.Text = Localisation.GetStringFromResources("STAFF_ENTRAINEUR");
            titre_scout1.Text = Localisation.GetStringFromResources("STAFF_SCOUT1");
            titre_scout2.Text = Localisation.GetStringFromResources("STAFF_SCOUT2");
            titre_scout3.Text = Localisation.GetStringFromResources("STAFF_SCOUT3");
            titre_preparateur.Text = Localisation.GetStringFromResources("STAFF_PREPARATEUR");

            // All three entraineur buttons share tag 1. The click handlers turn the tag back into
            // a byte and switch on it to find the member, so hire, dismiss and extend always
            // address the same slot.
            this.bouton_engager_entraineur.Tag = 1;
            this.bouton_entraineur_licencier.Tag = 1;
            this.bouton_entraineur_prolonger.Tag = 1;
            this.bouton_entraineur_prolonger.SetText(Localisation.GetStringFromResources("PROLONGER_CONTRAT"), true);
            this.bouton_engager_entraineur.SetText(Localisation.GetStringFromResources("STAFF_ENGAGER"), true);
            this.bouton_entraineur_licencier.SetText(Localisation.GetStringFromResources("STAFF_VIRER"), true);

            // Kine buttons share tag 3. The switches in the dismiss and extend handlers map 3 to
            // KineObjet.
            this.bouton_engager_kine.Tag = 3;
            this.bouton_kine_licencier.Tag = 3;
            this.bouton_kine_prolonger.Tag = 3;
            this.bouton_kine_prolonger.SetText(Localisation.GetStringFromResources("PROLONGER_CONTRAT"), true);
            this.bouton_engager_kine.SetText(Localisation.GetStringFromResources("STAFF_ENGAGER"), true);
            this.bouton_kine_licencier.SetText(Localisation.GetStringFromResources("STAFF_VIRER"), true);

            // Preparateur buttons share tag 2, which the handler switches map to Preparateur.
            this.bouton_engager_preparateur.Tag = 2;
            this.bouton_preparateur_licencier.Tag = 2;
            this.bouton_preparateur_prolonger.Tag = 2;
            this.bouton_preparateur_prolonger.SetText(Localisation.GetStringFromResources("PROLONGER_CONTRAT"), true);
            this.bouton_engager_preparateur.SetText(Localisation.GetStringFromResources("STAFF_ENGAGER"), true);
            this.bouton_preparateur_licencier.SetText(Localisation.GetStringFromResources("STAFF_VIRER"), true);

            // The scouts get distinct tags 10, 11 and 12. That lets the click handlers pick
            // Scout1, Scout2 or Scout3 directly, even though the dismiss confirmation later sees
            // all scouts under TypeStaff 4.
            this.bouton_engager_scout1.Tag = 10;
            this.bouton_scout1_licencier.Tag = 10;
            this.bouton_scout1_prolonger.Tag = 10;
            this.bouton_scout1_prolonger.SetText(Localisation.GetStringFromResources("PROLONGER_CONTRAT"), true);
            this.bouton_engager_scout1.SetText(Localisation.GetStringFromResources("STAFF_ENGAGER"), true);
            this.bouton_scout1_licencier.SetText(Localisation.GetStringFromResources("STAFF_VIRER"), true);

            this.bouton_engager_scout2.Tag = 11;
            this.bouton_scout2_licencier.Tag = 11;
            this.bouton_scout2_prolonger.Tag = 11;
            this.bouton_scout2_prolonger.SetText(Localisation.GetStringFromResources("PROLONGER_CONTRAT"), true);
            this.bouton_engager_scout2.SetText(Localisation.GetStringFromResources("STAFF_ENGAGER"), true);
            this.bouton_scout2_licencier.SetText(Localisation.GetStringFromResources("STAFF_VIRER"), true);

            this.bouton_engager_scout3.Tag = 12;
            this.bouton_scout3_licencier.Tag = 12;
            this.bouton_scout3_prolonger.Tag = 12;
            this.bouton_scout3_prolonger.SetText(Localisation.GetStringFromResources("PROLONGER_CONTRAT"), true);
            this.bouton_engager_scout3.SetText(Localisation.GetStringFromResources("STAFF_ENGAGER"), true);
            this.bouton_scout3_licencier.SetText(Localisation.GetStringFromResources("STAFF_VIRER"), true);
        }
        catch (Exception ex)
        {
            // Any failure is logged with the class and method name and is not rethrown. Tags or
            // texts set after the failing step then stay unset.
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Pour centrer la grid dans le scrollview en fonction de la taille de la résolution
    /// </summary>
    /// <param name="width">width</param>
    /// <param name="height">height</param>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    /// <summary>
    /// Events + initialisation
    /// </summary>
    private void Awake()
    {
        // Only delegates are assigned here. The tags they depend on are read at click time, so it
        // does not matter whether Awake runs before or after Init.
        this.bouton_engager_entraineur.LeftClick = new ClickEventHyperlink(this.bouton_engager_click);
        this.bouton_engager_kine.LeftClick = new ClickEventHyperlink(this.bouton_engager_click);
        this.bouton_engager_preparateur.LeftClick = new ClickEventHyperlink(this.bouton_engager_click);
        this.bouton_engager_scout1.LeftClick = new ClickEventHyperlink(this.bouton_engager_click);
        this.bouton_engager_scout2.LeftClick = new ClickEventHyperlink(this.bouton_engager_click);
        this.bouton_engager_scout3.LeftClick = new ClickEventHyperlink(this.bouton_engager_click);

        // All six dismiss buttons share one handler, which tells the slots apart by the button's
        // Tag.
        this.bouton_entraineur_licencier.LeftClick = new ClickEventHyperlink(this.bouton_licencier_Click);
        this.bouton_kine_licencier.LeftClick = new ClickEventHyperlink(this.bouton_licencier_Click);
        this.bouton_preparateur_licencier.LeftClick = new ClickEventHyperlink(this.bouton_licencier_Click);
        this.bouton_scout1_licencier.LeftClick = new ClickEventHyperlink(this.bouton_licencier_Click);
        this.bouton_scout2_licencier.LeftClick = new ClickEventHyperlink(this.bouton_licencier_Click);
        this.bouton_scout3_licencier.LeftClick = new ClickEventHyperlink(this.bouton_licencier_Click);


        // All six extend buttons share one handler, which also picks the slot from the button's
        // Tag.
        this.bouton_entraineur_prolonger.LeftClick = new ClickEventHyperlink(this.bouton_prolonger_Click);
        this.bouton_kine_prolonger.LeftClick = new ClickEventHyperlink(this.bouton_prolonger_Click);
        this.bouton_preparateur_prolonger.LeftClick = new ClickEventHyperlink(this.bouton_prolonger_Click);
        this.bouton_scout1_prolonger.LeftClick = new ClickEventHyperlink(this.bouton_prolonger_Click);
        this.bouton_scout2_prolonger.LeftClick = new ClickEventHyperlink(this.bouton_prolonger_Click);
        this.bouton_scout3_prolonger.LeftClick = new ClickEventHyperlink(this.bouton_prolonger_Click);
    }
    int[] PrixKine = new[] { 0, 30000, 50000, 75000, 100000, 140000 };
    

    /// <summary>
    /// Prix du préparateur physique
    /// </summary>
    int[] PrixPreparateurPhysique = new[] { 0, 30000, 60000, 90000, 120000, 150000 };

    /// <summary>
    /// Prix des scouts
    /// </summary>
    int[] PrixScouts = new[] { 0, 30000, 55000, 90000, 120000, 150000 };

    /// <summary>
    /// Prix des médecins
    /// </summary>
    int[] PrixMedecin = new[] { 0, 30000, 75000, 100000, 170000, 250000 };

    /// <summary>
    /// Prix des entraineurs adjoints
    /// </summary>
    private int[] PrixEntraineurAdjoint = new[] { 0, 24000, 50000, 100000, 150000, 200000 };

    private string[] CorrespondanceSalaire = new string[] { string.Empty, "s_medecin", "s_kine", "s_entraineur", "s_scout1", "s_scout2", "s_scout3", "s_preparateur" };
    
    /// <summary>
    /// Init sets it and Remplir reads it, so Init must run first for the header key to carry the
    /// team's suffix.
    /// </summary>
    private string femme = string.Empty;
    /// <summary>
    /// Remplissage de la page
    /// </summary>
    public void Remplir()
    {
        try
        {
            // The resource key is "STAFF_LABEL" followed by the femme suffix computed in Init.
            this.label1.Text = Localisation.GetStringFromResources("STAFF_LABEL" + femme);

            // The staff record comes from the player's current team, looked up by
            // Partie_Memoire.Equipe_id, and not from _idEquipe.
            Equipe team = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
            this._staff = team.StaffObjet;

            // Without a stored staff object, a new Staff carrying only the team id is used. The
            // handlers and the slot blocks below then read this object instead of dereferencing
            // null.
            if (this._staff == null)
            {
                this._staff = new Staff { Id_equipe = this._idEquipe };
            }

            this.titre_scout3.Text = Localisation.GetStringFromResources("STAFF_SCOUT3");

            // *** Préparateur physique ***
            if (this._staff.IdPreparateur == 0)
            {
                // The preparateur counts as vacant only when IdPreparateur is 0. The other slots
                // also count as vacant when their member object is null. The branch hides the
                // photo, flag, details grid and the date, salary and age labels, and shows the
                // hire button.
                label_s_preparateur.Text = string.Empty;
                label_s_preparateur.gameObject.SetActive(false);
                photo_preparateur.gameObject.SetActive(false);
                this.titre_preparateur.Text = Localisation.GetStringFromResources("STAFF_PREPARATEUR");
                label_l_preparateur.Text = string.Empty;
                label_l_preparateur.gameObject.SetActive(false);
                label_r_preparateur.Text = Localisation.GetStringFromResources("STAFF_POSTE_VACANT");
                this.grid_preparateur_avec.gameObject.SetActive(false);
                this.bouton_engager_preparateur.gameObject.SetActive(true);
                textblock_age_preparateur.Text = string.Empty;
                image_pays_preparateur.gameObject.SetActive(false);
                label_l_preparateur.gameObject.SetActive(false);
                label_s_preparateur.gameObject.SetActive(false);
                textblock_age_preparateur.gameObject.SetActive(false);
            }
            else
            {
                // Labels hidden by an earlier vacant pass are switched back on. The same page
                // instance is refilled after every hire, dismissal or extension, so each branch
                // must set visibility both ways.
                label_l_preparateur.gameObject.SetActive(true);
                label_s_preparateur.gameObject.SetActive(true);
                textblock_age_preparateur.gameObject.SetActive(true);

                // The title becomes role text + localized colon + full name, replacing the bare
                // title set in Init or in an earlier vacant pass.
                titre_preparateur.Text = Localisation.GetStringFromResources("STAFF_PREPARATEUR") + Localisation.GetColon() + _staff.Preparateur.NomComplet;

                // The face image path is resolved from the person object by Humains_SVC before the
                // photo is made visible.
                this.photo_preparateur.SetPath(Humains_SVC.RechercherLaFaceDeLaPersonne(this._staff.Preparateur));
                this.photo_preparateur.gameObject.SetActive(true);
                this.label_s_preparateur.gameObject.SetActive(true);
                this.label_l_preparateur.gameObject.SetActive(true);

                // The contract end uses the standard short-date pattern "d" of the current
                // localisation culture, so the display order of day, month and year follows that
                // culture.
                label_l_preparateur.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_FIN") + Localisation.GetColon() + _staff.Preparateur.DateFinContrat.ToString("d", Localisation.CurrentCulture);
                // The annual salary is the monthly salary times 12, converted into the current
                // currency and truncated to Int64 for formatting. For example, a monthly 2500
                // gives 30000 before conversion. The text is then followed by the currency
                // abbreviation and a per-year suffix.
                label_s_preparateur.Text = Utils.Pointf(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(_staff.Preparateur.SalaireMensuel * 12, 0)))
                                         + " " + Devises_SVC.GetAbreviationDevise() + Localisation.GetStringFromResources("STAFF_PAR_AN");
                label_r_preparateur.Text = Localisation.GetStringFromResources("STAFF_RENOMMEE") + Localisation.GetColon() + this._staff.Preparateur.RenommeeString;
                this.grid_preparateur_avec.gameObject.SetActive(true);
                this.bouton_engager_preparateur.gameObject.SetActive(false);
                textblock_age_preparateur.Text = this._staff.Preparateur.Age + " " + Localisation.GetStringFromResources("GENERAL_ANS");
                image_pays_preparateur.gameObject.SetActive(true);
                image_pays_preparateur.SetPath(Pays_SVC.GetDrapeauLink(_staff.Preparateur.NationaliteId));

                // Extension is allowed only with fewer than 730 days left. With 800 days left the
                // button is disabled; with 700 left it is enabled. Since one extension adds a
                // year, 700 days become about 1065, which disables the button again.
                this.bouton_preparateur_prolonger.IsEnabled = (_staff.Preparateur.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays < 730;
            }

            // *** Entraineur Adjoint ***
            if (this._staff.IdEntraineurAdjoint == 0 || this._staff.Entraineur == null)
            {
                // The entraineur slot is vacant when its id is 0 or the Entraineur object is
                // missing. The vacant-post text goes into the renown label and the hire button
                // replaces the details grid.
                label_l_entraineur.Text = string.Empty;
                titre_entraineur.Text = Localisation.GetStringFromResources("STAFF_ENTRAINEUR");
                this.photo_entraineur.gameObject.SetActive(false);
                this.textblock_age_entraineur.Text = string.Empty;
                this.image_pays_entraineur.gameObject.SetActive(false);
                this.label_s_entraineur.Text = string.Empty;
                this.label_r_entraineur.Text = Localisation.GetStringFromResources("STAFF_POSTE_VACANT");
                this.grid_entraineur_avec.gameObject.SetActive(false);
                this.bouton_engager_entraineur.gameObject.SetActive(true);
                label_l_entraineur.gameObject.SetActive(false);
                label_s_entraineur.gameObject.SetActive(false);
                textblock_age_entraineur.gameObject.SetActive(false);
            }
            else
            {
                // Reactivates the three labels that a previous vacant pass may have hidden before
                // filling them.
                label_l_entraineur.gameObject.SetActive(true);
                label_s_entraineur.gameObject.SetActive(true);
                textblock_age_entraineur.gameObject.SetActive(true);

                // Same short-date contract end as the other slots, taken from
                // Entraineur.DateFinContrat.
                label_l_entraineur.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_FIN") + Localisation.GetColon() + _staff.Entraineur.DateFinContrat.ToString("d", Localisation.CurrentCulture);

                titre_entraineur.Text = Localisation.GetStringFromResources("STAFF_ENTRAINEUR") + Localisation.GetColon() + _staff.Entraineur.NomComplet;

                this.photo_entraineur.SetPath(Humains_SVC.RechercherLaFaceDeLaPersonne(this._staff.Entraineur));
                this.photo_entraineur.gameObject.SetActive(true);
                // Annual salary = SalaireMensuel × 12, converted to the current currency and
                // formatted the same way as for the other slots.
                label_s_entraineur.Text = Utils.Pointf(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(_staff.Entraineur.SalaireMensuel * 12, 0)))
                                           + " " + Devises_SVC.GetAbreviationDevise() + Localisation.GetStringFromResources("STAFF_PAR_AN");
                label_r_entraineur.Text = Localisation.GetStringFromResources("STAFF_RENOMMEE") + Localisation.GetColon() + this._staff.Entraineur.RenommeeString;
                textblock_age_entraineur.Text = this._staff.Entraineur.Age + " " + Localisation.GetStringFromResources("GENERAL_ANS");
                image_pays_entraineur.gameObject.SetActive(true);
                image_pays_entraineur.SetPath(Pays_SVC.GetDrapeauLink(_staff.Entraineur.NationaliteId));
                this.grid_entraineur_avec.gameObject.SetActive(true);
                this.bouton_engager_entraineur.gameObject.SetActive(false);

                // Same 730-day rule as the other slots, measured from the game's current date and
                // not the system clock.
                this.bouton_entraineur_prolonger.IsEnabled = (_staff.Entraineur.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays <
                                                             730;

            }

            // *** Kiné ***
            if (this._staff.IdKine == 0 || this._staff.KineObjet == null)
            {
                // The kine slot is vacant when IdKine is 0 or KineObjet is null. The vacant layout
                // matches the other slots.
                label_l_kine.Text = string.Empty;
                titre_kine.Text = Localisation.GetStringFromResources("STAFF_KINE");
                this.photo_kine.gameObject.SetActive(false);
                label_s_kine.Text = string.Empty;
                this.label_r_kine.Text = Localisation.GetStringFromResources("STAFF_POSTE_VACANT");
                this.grid_kine_avec.gameObject.SetActive(false);
                this.bouton_engager_kine.gameObject.SetActive(true);
                textblock_age_kine.Text = string.Empty;
                image_pays_kine.gameObject.SetActive(false);
                label_l_kine.gameObject.SetActive(false);
                label_s_kine.gameObject.SetActive(false);
                textblock_age_kine.gameObject.SetActive(false);
            }
            else
            {
                // Filled kine slot: labels are reactivated first, then filled from KineObjet.
                label_l_kine.gameObject.SetActive(true);
                label_s_kine.gameObject.SetActive(true);
                textblock_age_kine.gameObject.SetActive(true);

                label_l_kine.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_FIN") + Localisation.GetColon() + _staff.KineObjet.DateFinContrat.ToString("d", Localisation.CurrentCulture);

                titre_kine.Text = Localisation.GetStringFromResources("STAFF_KINE") + Localisation.GetColon() + _staff.KineObjet.NomComplet;
                
                this.photo_kine.SetPath(Humains_SVC.RechercherLaFaceDeLaPersonne(this._staff.KineObjet));
                this.photo_kine.gameObject.SetActive(true);

                // Annual kine salary: monthly × 12, converted to the current currency and
                // formatted with the currency abbreviation.
                this.label_s_kine.Text = Utils.Pointf(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(_staff.KineObjet.SalaireMensuel * 12, 0)))
                                       + " " + Devises_SVC.GetAbreviationDevise() + Localisation.GetStringFromResources("STAFF_PAR_AN");
                this.label_r_kine.Text = Localisation.GetStringFromResources("STAFF_RENOMMEE") + Localisation.GetColon() + this._staff.KineObjet.RenommeeString;
                this.grid_kine_avec.gameObject.SetActive(true);
                this.bouton_engager_kine.gameObject.SetActive(false);
                textblock_age_kine.Text = this._staff.KineObjet.Age + " " + Localisation.GetStringFromResources("GENERAL_ANS");
                image_pays_kine.gameObject.SetActive(true);
                image_pays_kine.SetPath(Pays_SVC.GetDrapeauLink(_staff.KineObjet.NationaliteId));

                // The kine extend button follows the same fewer-than-730-days rule.
                this.bouton_kine_prolonger.IsEnabled = (_staff.KineObjet.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays < 730;
            }
            

            

            // *** Scout1 ***
            if (this._staff.IdScout1 == 0 || this._staff.Scout1 == null)
            {
                // Scout1 is vacant when IdScout1 is 0 or Scout1 is null. The title falls back to
                // the bare role text.
                label_l_scout1.Text = string.Empty;
                titre_scout1.Text = Localisation.GetStringFromResources("STAFF_SCOUT1");
                this.photo_scout1.gameObject.SetActive(false);
                 label_s_scout1.Text = string.Empty;
                this.label_r_scout1.Text = Localisation.GetStringFromResources("STAFF_POSTE_VACANT");
                this.grid_scout1_avec.gameObject.SetActive(false);
                this.bouton_engager_scout1.gameObject.SetActive(true);
                textblock_age_scout1.Text = string.Empty;
                image_pays_scout1.gameObject.SetActive(false);
                label_l_scout1.gameObject.SetActive(false);
                label_s_scout1.gameObject.SetActive(false);
                textblock_age_scout1.gameObject.SetActive(false);
            }
            else
            {
                // Filled Scout1: the title, photo, contract end, salary, renown, age and flag all
                // come from the Scout1 object.
                label_l_scout1.gameObject.SetActive(true);
                label_s_scout1.gameObject.SetActive(true);
                textblock_age_scout1.gameObject.SetActive(true);
                titre_scout1.Text = Localisation.GetStringFromResources("STAFF_SCOUT1") + Localisation.GetColon() + this._staff.Scout1.NomComplet;

                this.photo_scout1.SetPath(Humains_SVC.RechercherLaFaceDeLaPersonne(this._staff.Scout1));
                this.photo_scout1.gameObject.SetActive(true);
                this.label_l_scout1.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_FIN") + Localisation.GetColon() + _staff.Scout1.DateFinContrat.ToString("d", Localisation.CurrentCulture);
                this.label_s_scout1.Text = Utils.Pointf(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(_staff.Scout1.SalaireMensuel * 12, 0)))
                                         + " " + Devises_SVC.GetAbreviationDevise() + Localisation.GetStringFromResources("STAFF_PAR_AN");
                this.label_r_scout1.Text = Localisation.GetStringFromResources("STAFF_RENOMMEE") + Localisation.GetColon() + this._staff.Scout1.RenommeeString;
                this.grid_scout1_avec.gameObject.SetActive(true);
                this.bouton_engager_scout1.gameObject.SetActive(false);
                textblock_age_scout1.Text = this._staff.Scout1.Age + " " + Localisation.GetStringFromResources("GENERAL_ANS");
                image_pays_scout1.gameObject.SetActive(true);
                image_pays_scout1.SetPath(Pays_SVC.GetDrapeauLink(_staff.Scout1.NationaliteId));

                // The Scout1 extend button is enabled only under 730 remaining days.
                this.bouton_scout1_prolonger.IsEnabled = (_staff.Scout1.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays < 730;
            }

            // *** Scout2 ***
            if (this._staff.IdScout2 == 0 || this._staff.Scout2 == null)
            {
                // Scout2 vacant layout, the same as Scout1 but driven by IdScout2 and Scout2.
                label_l_scout2.Text = string.Empty;
                this.photo_scout2.gameObject.SetActive(false);
                 titre_scout2.Text = Localisation.GetStringFromResources("STAFF_SCOUT2");
                this.label_s_scout2.Text = string.Empty;
                this.label_r_scout2.Text = Localisation.GetStringFromResources("STAFF_POSTE_VACANT");
                this.grid_scout2_avec.gameObject.SetActive(false);
                this.bouton_engager_scout2.gameObject.SetActive(true);
                textblock_age_scout2.Text = string.Empty;
                image_pays_scout2.gameObject.SetActive(false);
                label_l_scout2.gameObject.SetActive(false);
                label_s_scout2.gameObject.SetActive(false);
                textblock_age_scout2.gameObject.SetActive(false);
            }
            else
            {
                // Filled Scout2: labels are reactivated and filled from the Scout2 object.
                label_l_scout2.gameObject.SetActive(true);
                label_s_scout2.gameObject.SetActive(true);
                textblock_age_scout2.gameObject.SetActive(true);
                label_l_scout2.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_FIN") + Localisation.GetColon() + _staff.Scout2.DateFinContrat.ToString("d", Localisation.CurrentCulture);
                titre_scout2.Text = Localisation.GetStringFromResources("STAFF_SCOUT2") + Localisation.GetColon() + this._staff.Scout2.NomComplet;
                
                this.photo_scout2.SetPath(Humains_SVC.RechercherLaFaceDeLaPersonne(this._staff.Scout2));
                this.photo_scout2.gameObject.SetActive(true);
                this.label_s_scout2.Text = Utils.Pointf(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(_staff.Scout2.SalaireMensuel * 12, 0)))
                                         + " " + Devises_SVC.GetAbreviationDevise() + Localisation.GetStringFromResources("STAFF_PAR_AN");
                this.label_r_scout2.Text = Localisation.GetStringFromResources("STAFF_RENOMMEE") + Localisation.GetColon() + this._staff.Scout2.RenommeeString;
                this.grid_scout2_avec.gameObject.SetActive(true);
                this.bouton_engager_scout2.gameObject.SetActive(false);
                textblock_age_scout2.Text = this._staff.Scout2.Age + " " + Localisation.GetStringFromResources("GENERAL_ANS");
                image_pays_scout2.gameObject.SetActive(true);

                image_pays_scout2.SetPath(Pays_SVC.GetDrapeauLink(_staff.Scout2.NationaliteId));

                // Same 730-day extension rule for Scout2.
                this.bouton_scout2_prolonger.IsEnabled = (_staff.Scout2.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays < 730;
            }

            // *** Scout3 ***
            if (this._staff.IdScout3 == 0 || this._staff.Scout3 == null)
            {
                // Scout3 vacant layout, driven by IdScout3 and Scout3.
                label_l_scout3.Text = string.Empty;
                this.photo_scout3.gameObject.SetActive(false);
                titre_scout3.Text = Localisation.GetStringFromResources("STAFF_SCOUT3");
                this.label_s_scout3.Text = string.Empty;
                this.label_r_scout3.Text = Localisation.GetStringFromResources("STAFF_POSTE_VACANT");
                this.grid_scout3_avec.gameObject.SetActive(false);
                this.bouton_engager_scout3.gameObject.SetActive(true);
                textblock_age_scout3.Text = string.Empty;
                image_pays_scout3.gameObject.SetActive(false);
                label_l_scout3.gameObject.SetActive(false);
                label_s_scout3.gameObject.SetActive(false);
                textblock_age_scout3.gameObject.SetActive(false);
            }
            else
            {
                // Filled Scout3: labels are reactivated and filled from the Scout3 object.
                label_l_scout3.gameObject.SetActive(true);
                label_s_scout3.gameObject.SetActive(true);
                textblock_age_scout3.gameObject.SetActive(true);
                label_l_scout3.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_FIN") + Localisation.GetColon() + _staff.Scout3.DateFinContrat.ToString("d", Localisation.CurrentCulture);
                titre_scout3.Text = Localisation.GetStringFromResources("STAFF_SCOUT3") + Localisation.GetColon() + this._staff.Scout3.NomComplet;


                this.photo_scout3.SetPath(Humains_SVC.RechercherLaFaceDeLaPersonne(this._staff.Scout3));
                this.photo_scout3.gameObject.SetActive(true);
                this.label_s_scout3.Text = Utils.Pointf(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(_staff.Scout3.SalaireMensuel * 12, 0)))
                                         + " " + Devises_SVC.GetAbreviationDevise() + Localisation.GetStringFromResources("STAFF_PAR_AN");
                this.label_r_scout3.Text = Localisation.GetStringFromResources("STAFF_RENOMMEE") + Localisation.GetColon() + this._staff.Scout3.RenommeeString;
                this.grid_scout3_avec.gameObject.SetActive(true);
                this.bouton_engager_scout3.gameObject.SetActive(false);
                textblock_age_scout3.Text = this._staff.Scout3.Age + " " + Localisation.GetStringFromResources("GENERAL_ANS");
                image_pays_scout3.gameObject.SetActive(true);

                image_pays_scout3.SetPath(Pays_SVC.GetDrapeauLink(_staff.Scout3.NationaliteId));

                // Same 730-day extension rule for Scout3.
                this.bouton_scout3_prolonger.IsEnabled = (_staff.Scout3.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays < 730;
            }
        }
        catch (Exception ex)
        {
            // A failure in any slot is logged and stops the fill there. Slots after the failing
            // one keep whatever they showed before.
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Retour arrière
    /// </summary>
    /// <param name="state">State</param>
    public void RemplirBack(StateUserControl state)
    {
        // The saved state is not used; going back simply rebuilds the whole page from the current
        // staff data.
        this.Remplir();
    }

    /// <summary>
    /// Obtenir le state de la page
    /// </summary>
    /// <returns>Le state de la page</returns>
    public StateUserControl GetState()
    {
        // The page returns an empty state, which is consistent with RemplirBack ignoring it.
        return new StateUserControl();
    }

    /// <summary>
    /// Indique si la page peut encore être affichée
    /// </summary>
    /// <returns>true si l'équipe est celle du joueur</returns>
    public bool CanStillBeDisplayed()
    {
        // The page stays valid only while its team id is still the player's club or the player's
        // national team.
        return this._idEquipe == Partie_Memoire.Equipe_id || this._idEquipe == Partie_Memoire.EquipeNationaleId;
    }

    /// <summary>
    /// Retourne la valeur "staff"
    /// </summary>
    /// <returns>staff</returns>
    public override string ToString()
    {
        // The text form is fixed and does not depend on the team shown.
        return "staff";
    }

    /// <summary>
    /// Bouton Licencier
    /// </summary>
    /// <param name="transform">Transform du bouton</param>
    /// <param name="controller">ExtendedButtonControler</param>
    /// <param name="tag">tag</param>
    private void bouton_licencier_Click(RectTransform transform, object controller, object tag)
    {
        try
        {
            // The slot code comes from the clicked button's Tag set in Init, not from the tag
            // argument.
            byte Poste = Convert.ToByte(((ExtendedButton)controller).Tag);
            MembreStaffEquipe staff = null;
            // Maps 1, 3 and 2 to entraineur, kine and preparateur, and 10 to 12 to the scouts. Any
            // other code leaves staff null, and the exception thrown at the next dereference is
            // caught and logged below.
            switch (Poste)
            {
                case 1:
                    staff = this._staff.Entraineur;
                    break;
                case 3:
                    staff = this._staff.KineObjet;
                    break;
                case 2:
                    staff = this._staff.Preparateur;
                    break;
                case 10:
                    staff = this._staff.Scout1;
                    break;
                case 11:
                    staff = this._staff.Scout2;
                    break;
                case 12:
                    staff = this._staff.Scout3;
                    break;
            }

            // Days left on the contract, measured from the game's current date.
            double journee = (staff.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays;
            // A contract that has already ended costs nothing, because negative days are clamped
            // to 0.
            if (journee < 0) journee = 0;
            // Daily cost = annual salary / 365.25, which spreads leap days over the year.
            double val = staff.SalaireMensuel * 12 / 365.25;
            // Compensation = daily cost × days left, rounded to a whole number. Math.Round with 0
            // digits rounds halves to even. Example: monthly 3000 gives 36000 / 365.25 = 98.5626
            // per day; with 100 days left that is 9856.26, stored as 9856.
            int montant = Convert.ToInt32(Math.Round((val * journee), 0));



            // The question text is chosen by the dismissed member's own sex string, not the
            // team's.
            string Sexe_S = Design_SVC.RechercherStringSexe(staff.Sexe);
            // "#amount" gets the compensation converted to the current currency plus its
            // abbreviation, and "#s1" gets the member's full name. Only the displayed amount is
            // converted; the raw montant travels on to the confirmation.
            string question = Localisation.GetStringFromResources("STAFF_LICENCIEMENT_QUESTION" + Sexe_S).Replace("#amount", Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(montant, 0))
                            + " " + Devises_SVC.GetAbreviationDevise()).Replace("#s1", staff.NomComplet);
            // The member and the unconverted amount are packed into an object array.
            // licencierConfirmation unpacks them by position, member first and amount second.
            GameController.This.Afficher_pop_up(PopupType.YesNo, question, Localisation.GetStringFromResources("DRAFT_CONFIRMATION_TITLE"),
                                                new GameController.PopupReturn(this.licencierConfirmation), new object[] { staff, montant });
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Confirmation du licenciement
    /// </summary>
    /// <param name="popupResult">Résultat de la popup</param>
    /// <param name="tag">Tag</param>
    private void licencierConfirmation(PopupResult popupResult, object tag)
    {
        // Any answer other than Yes leaves the staff, budget and page unchanged.
        if (popupResult == PopupResult.Yes)
        {
            // The array layout must match the one built in bouton_licencier_Click: index 0 is the
            // member and index 1 is the amount.
            object[] array = (object[])tag;
            MembreStaffEquipe membre = (MembreStaffEquipe)array[0];
            // The member is released through the staff service before the local slot is cleared
            // and the staff object is saved.
            Staff_SVC.LibererMembreDuStaff(membre, false);

            // This switch uses the member's TypeStaff, not the button tag. Scouts all carry type 4
            // here, so their slot has to be found another way.
            switch (membre.TypeStaff)
            {
                case 1:
                    _staff.Entraineur = null;
                    break;
                case 3:
                    _staff.KineObjet = null;
                    break;
                case 2:
                    _staff.Preparateur = null;
                    break;
                case 4:
                    // The scout slot is found by comparing ids in order Scout1, Scout2, Scout3.
                    // The null checks skip empty slots, and only the first match is cleared.
                    if (this._staff.Scout1 != null && membre.Id == this._staff.Scout1.Id)
                    {
                        this._staff.Scout1 = null;
                    }
                    else if (this._staff.Scout2 != null && membre.Id == this._staff.Scout2.Id)
                    {
                        this._staff.Scout2 = null;
                    }
                    else if (this._staff.Scout3 != null && membre.Id == this._staff.Scout3.Id)
                    {
                        this._staff.Scout3 = null;
                    }

                    break;
            }

            // The cleared slot is written back through the staff service, so the next Remplir
            // reads the change.
            Staff_SVC.UpdateObjetStaff(_staff);

            // Convert.ToInt32 unboxes the amount stored in the popup tag.
            int montant = Convert.ToInt32(array[1]);

            // Débiter le club du montant
            Budgets_SVC.MiseAJourBudgetActuelEquipe(this._idEquipe, -montant);
            // The same negative amount goes into the budget and into a bank transaction under the
            // contracts category, dated at the game's current date.
            Banque_SVC.addTransaction(this._idEquipe, (byte)enumBanqueTransactionCategory.contrats, Partie_Memoire.DateActuelle, -montant);

            // Refilling shows the freed slot as vacant with its hire button.
            this.Remplir();
        }
    }

    /// <summary>
    /// Postagement depuis la page engager staff
    /// </summary>
    /// <param name="transform">transform</param>
    /// <param name="controller">controller</param>
    /// <param name="tag">tag</param>
    public void bouton_engager_click(RectTransform transform, object controller, object tag)
    {
        try
        {
            // The clicked button's Tag carries the slot code (1, 2, 3 or 10 to 12) to the hiring
            // window.
            ExtendedButton tableauController = (ExtendedButton)controller;
            byte Poste = Convert.ToByte(tableauController.Tag);

            // A new hiring window is created from the TeamHireStaff prefab, given the slot code
            // and this page's team id, and opened over the current window.
            HireStaffController gameObjectHireStaff = Instantiate(GameController.This.Prefabs.TeamHireStaff).GetComponent<HireStaffController>();
            gameObjectHireStaff.Init(Poste, this._idEquipe);

            GameController.This.AddWindowOver(gameObjectHireStaff.gameObject, gameObjectHireStaff, false, true, false);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Prolonger le membre du staff concerné d'une annee
    /// </summary>
    /// <param name="transform">transform</param>
    /// <param name="controller">ExtendedButtonControler</param>
    /// <param name="tag">tag</param>
    public void bouton_prolonger_Click(RectTransform transform, object controller, object tag)
    {
        try
        {
            // The slot code comes from the button's Tag, as in the dismiss handler.
            byte Poste = Convert.ToByte(((ExtendedButton)controller).Tag);
            MembreStaffEquipe staff = null;
            // Same mapping as the dismiss handler. An unknown code leaves staff null, and the
            // exception thrown when building the question is caught and logged below.
            switch (Poste)
            {
                case 1:
                    staff = this._staff.Entraineur;
                    break;
                case 3:
                    staff = this._staff.KineObjet;
                    break;
                case 2:
                    staff = this._staff.Preparateur;
                    break;
                case 10:
                    staff = this._staff.Scout1;
                    break;
                case 11:
                    staff = this._staff.Scout2;
                    break;
                case 12:
                    staff = this._staff.Scout3;
                    break;
            }

            // Only the member's name is put into the question; the length of the extension is not
            // shown in the text.
            string question = Localisation.GetStringFromResources("STAFF_PROLONGER_QUESTION").Replace("#s1", staff.NomComplet);
            // The member reference itself is the popup tag. The confirmation changes that same
            // object, which is also held by _staff.
            GameController.This.Afficher_pop_up(PopupType.YesNo, question, Localisation.GetStringFromResources("DRAFT_CONFIRMATION_TITLE"),
                                                new GameController.PopupReturn(this.prolongerConfirmation), staff);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Confirmation Prolonger
    /// </summary>
    /// <param name="popupResult">Résultat de la popup</param>
    /// <param name="tag">Tag</param>
    private void prolongerConfirmation(PopupResult popupResult, object tag)
    {
        if (popupResult == PopupResult.Yes)
        {
            // The end date moves forward by one calendar year from the current contract end, not
            // from today's date.
            MembreStaffEquipe staff = (MembreStaffEquipe)tag;
            staff.DateFinContrat = staff.DateFinContrat.AddYears(1);
            // The write-back is chosen by the member's TypeStaff, and the member is cast to the
            // concrete staff class that each update method expects.
            switch (staff.TypeStaff)
            {
                case 1:
                    Staff_SVC.UpdateEntraineurAdjointEquipe((EntraineurAdjoint)staff);
                    break;
                case 3:
                    Staff_SVC.UpdateKineEquipe((Kine)staff);
                    break;
                case 2:
                    Staff_SVC.UpdatePreparateurPhysiqueEquipe((PreparateurPhysique)staff);
                    break;
                // Type 4 and the codes 10 to 12 all lead to the scout update.
                case 4:
                case 10:
                case 11:
                case 12:
                    Staff_SVC.UpdateScoutEquipe((Scout)staff);
                    break;
            }

            // An information popup reports the extension, using the member's name in place of
            // "#s1".
            GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("STAFF_PROLONGER_VALIDATION").Replace("#s1", staff.NomComplet), Localisation.GetStringFromResources("POPUP_INFO"));
            // The refill shows the new end date and, if 730 or more days now remain, disables the
            // extend button.
            this.Remplir();
        }
    }

    /// <summary>
    /// Returns true unconditionally, so this page never blocks its removal from the grid center.
    /// </summary>
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    #endregion
}
