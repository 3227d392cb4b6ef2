/*
 * Shows a popup grid of free staff members of one category and hires the selected one into a given
 * team. Init stores the category and team, then calls Remplir. Remplir picks the matching free
 * list from Staff_SVC and wraps each member in a ListMemberStaff, which works out the annual
 * salary. Each wrapper becomes one grid row and is also kept in _Data. The hire button signs the
 * selected member and removes them from the in-memory free list. It then refreshes every IPageBPM
 * page under the central grid and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Assets.Scripts.UIElements;

using LibMETIER.IHM;
using LibSVC;
using LibSVC.Equipes.Staffs;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Geographie;
using System.Linq;
using LibSVC.Devises;
using LibCONSTANTES.Equipes;

using LibSVC.Geographie;
using LibTRANSVERSE.Helper;
using LibMEMOIRE.Equipes;
using LibLOCA;

public class HireStaffController : MonoBehaviour
{
    public ExtendedButton bouton_annuler;
    public ExtendedButton bouton_engager;
    public Datagrid dataGrid1;
    public ExtendedTextController titre_page;

    /// <summary>
    /// Holds a ConstantesCategorieStaff identifier. Both Remplir and bouton_engager_Click switch on
    /// it, so it decides which free list is shown and which in-memory free list the hired member is
    /// taken out of.
    /// </summary>
    private byte _typeStaffARecruter;

    /// <summary>
    /// Team the hired member is assigned to through ObjetStaff.EquipeId.
    /// </summary>
    private int _idEquipe;

    private void Awake()
    {
        // The grid gets its GameController before any columns or rows are defined.
        dataGrid1.gameController = GameController.This;

        dataGrid1.ClearColumns();

        // Columns are added in the order name, nationality, age, salary, renown. AddRow must add
        // its cells in this same order, and this order makes index 4 in Remplir's SetSorting the
        // renown column.
        dataGrid1.AddColumn("columnName", Localisation.GetStringFromResources("LISTE_NOM"), Localisation.GetStringFromResources("LISTE_NOM"), true, SizeTypes.Auto, 0, 250, true, SortType.Ascending, true);
        dataGrid1.AddColumn("columnNat", Localisation.GetStringFromResources("LISTE_NAT"), Localisation.GetStringFromResources("LISTE_AFFICHAGE_NAT"), true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
        dataGrid1.AddColumn("columnAge", Localisation.GetStringFromResources("LISTE_AFFICHAGE_AGE"), Localisation.GetStringFromResources("LISTE_AFFICHAGE_AGE"), true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
        dataGrid1.AddColumn("columnSalary", Localisation.GetStringFromResources("JOUEUR_DETAIL_SALAIRE"), Localisation.GetStringFromResources("JOUEUR_DETAIL_SALAIRE"), true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
        dataGrid1.AddColumn("columnRenown", Localisation.GetStringFromResources("STAFF_RENOMMEE"), Localisation.GetStringFromResources("STAFF_RENOMMEE"), true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Must be called after Awake has built the columns, because it ends by filling the grid.
    /// </summary>
    public void Init(byte type_staff_a_recruter, int id_equipe)
    {
        try
        {
            _idEquipe = id_equipe;

            _typeStaffARecruter = type_staff_a_recruter;

            bouton_annuler.SetText(Localisation.GetStringFromResources("NEWSYS_ANNULER"));
            bouton_engager.SetText(Localisation.GetStringFromResources("STAFF_ENGAGER"));

            // Remplir reads _typeStaffARecruter, so both fields have to be set before this call.
            Remplir();
        }
        catch (System.Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void Remplir()
    {
        try
        {
            // Clears both the rows and the backing list, so calling Remplir again does not
            // duplicate entries.
            dataGrid1.ClearRows();
            _Data = new List<ListMemberStaff>();

            // The three scout identifiers share one case and one list. An identifier that matches
            // no case leaves the grid empty and the title unchanged.
            switch (_typeStaffARecruter)
            {
                case ConstantesCategorieStaff.IDENTIFIANT_ENTRAINEUR_ADJOINT:

                    titre_page.Text = Localisation.GetStringFromResources("STAFF_ENTRAINEUR_ADJOINTS_LIBRES");

                    // The list is ordered by ascending renown before rows are added. The order on
                    // screen is then set by the SetSorting call after the switch.
                    List<LibMETIER.Equipes.Staffs.EntraineurAdjoint> listeAdjointsLibres = Staff_SVC.RechercherTousLesEntraineursAdjointsLibres().OrderBy(u => u.Renommee).ToList<EntraineurAdjoint>();

                    for (int i = 0; i < listeAdjointsLibres.Count; i++)
                    {
                        ListMemberStaff ee = new ListMemberStaff(listeAdjointsLibres[i]);
                        AddRow(ee);
                        _Data.Add(ee);
                    }

                    break;

                case ConstantesCategorieStaff.IDENTIFIANT_KINE:

                    titre_page.Text = Localisation.GetStringFromResources("STAFF_KINES_LIBRES");

                    List<LibMETIER.Equipes.Staffs.Kine> listeKinesLibres = Staff_SVC.RechercherTousLesKinesLibres().OrderBy(u => u.Renommee).ToList<Kine>();

                    for (int i = 0; i < listeKinesLibres.Count; i++)
                    {
                        ListMemberStaff ee = new ListMemberStaff(listeKinesLibres[i]);
                        AddRow(ee);
                        _Data.Add(ee);
                    }

                    break;

                case ConstantesCategorieStaff.IDENTIFIANT_PREPARATEUR_PHYSIQUE:

                    titre_page.Text = Localisation.GetStringFromResources("STAFF_PREPARATEURS_LIBRES");

                    List<LibMETIER.Equipes.Staffs.PreparateurPhysique> listePrepsLibres = Staff_SVC.RechercherTousLesPreparateursPhysiquesLibres().OrderBy(u => u.Renommee).ToList<PreparateurPhysique>();

                    for (int i = 0; i < listePrepsLibres.Count; i++)
                    {
                        ListMemberStaff ee = new ListMemberStaff(listePrepsLibres[i]);
                        AddRow(ee);
                        _Data.Add(ee);
                    }

                    break;

                case ConstantesCategorieStaff.IDENTIFIANT_SCOUT_STAFF:
                case ConstantesCategorieStaff.IDENTIFIANT_SCOUT_TEAM:
                case ConstantesCategorieStaff.IDENTIFIANT_SCOUT_CENTER:

                    titre_page.Text = Localisation.GetStringFromResources("STAFF_SCOUTS_LIBRES");

                    List<LibMETIER.Equipes.Staffs.Scout> listeScoutsLibres = Staff_SVC.RechercherTousLesScoutsLibres().OrderBy(u => u.Renommee).ToList<Scout>();

                    for (int i = 0; i < listeScoutsLibres.Count; i++)
                    {
                        ListMemberStaff ee = new ListMemberStaff(listeScoutsLibres[i]);
                        AddRow(ee);
                        _Data.Add(ee);
                    }

                    break;
            }

            // Sorts on column index 4, the renown stars, in descending order, so the best-known
            // staff appear first.
            dataGrid1.SetSorting(4, SortType.Descending);
        }
        catch (System.Exception e)
        {
            // Exceptions are logged with the class and method name and are not rethrown, so a
            // failure leaves a partly filled grid rather than crashing the popup.
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void AddRow(ListMemberStaff element)
    {
        // Ties the row to the ListMemberStaff, which is how bouton_engager_Click gets it back
        // through SelectedRow.AssociatedObject.
        RowData rowData = dataGrid1.AddRow(element);

        rowData.AddCellText(element.ObjetStaff.NomComplet, false, element.ObjetStaff.NomComplet);
        rowData.AddCellImageFlag(element.CountryObject, Styles.LogoSize.Normal);
        // Each text cell gets its raw value next to its display string: the name string, the age
        // as a number and, below, SalaireAnnuel as a double.
        rowData.AddCellText(element.ObjetStaff.Age.ToString(), false, element.ObjetStaff.Age, false);
        rowData.AddCellText(element.SalaireAnnuelTexte, false, element.SalaireAnnuel);
        rowData.AddCellStars(element.ObjetStaff.Renommee);
    }

    #region Data

    public List<ListMemberStaff> _Data { get; set; }

    #endregion

    /// <summary>
    /// Closes the popup and its background without changing any staff data.
    /// </summary>
    public void Button_annuler_Click()
    {
        GameController.This.RemoveWindowOver(this.gameObject);
        GameController.This.HideBackgroundPopup();
    }

    public void bouton_engager_Click()
    {
        try
        {
            // Nothing is signed unless a row is selected. dataGrid1_SelectionChanged also keeps
            // the hire button disabled while nothing is selected.
            if(dataGrid1.SelectedIndex > -1)
            {
                // The cast holds because AddRow registered each row with its ListMemberStaff.
                ListMemberStaff membreChoisi = (ListMemberStaff)dataGrid1.SelectedRow.AssociatedObject;

                membreChoisi.ObjetStaff.EquipeId = _idEquipe;
                // The contract ends on day 15 of month 6 of the year after
                // Calculs.GetAnneeDebut().
                membreChoisi.ObjetStaff.DateFinContrat = new System.DateTime(Calculs.GetAnneeDebut() + 1, 6, 15);
                // The monthly salary is the annual figure divided by 12, converted by
                // ConvertirDevisePourLaBDD and rounded to the nearest int by Convert.ToInt32. An
                // annual 60000 gives 5000 before the conversion.
                membreChoisi.ObjetStaff.SalaireMensuel = System.Convert.ToInt32(Devises_SVC.ConvertirDevisePourLaBDD(membreChoisi.SalaireAnnuel / 12));

                // The member is signed first, then removed from the matching in-memory free list,
                // so that list no longer offers them.
                Staff_SVC.FaireSignerUnMembreDuStaff(membreChoisi.ObjetStaff, _typeStaffARecruter);

                switch (_typeStaffARecruter)
                {
                    case ConstantesCategorieStaff.IDENTIFIANT_ENTRAINEUR_ADJOINT:
                        // Each cast relies on the staff type fetched in Remplir for the same
                        // identifier, which is why both switches must keep matching cases.
                        Staffs_Memoire.RetirerEntraineurAdjointLibre((LibMETIER.Equipes.Staffs.EntraineurAdjoint)membreChoisi.ObjetStaff);
                        break;

                    case ConstantesCategorieStaff.IDENTIFIANT_KINE:
                        Staffs_Memoire.RetirerKineLibre((LibMETIER.Equipes.Staffs.Kine)membreChoisi.ObjetStaff);
                        break;

                    case ConstantesCategorieStaff.IDENTIFIANT_PREPARATEUR_PHYSIQUE:
                        Staffs_Memoire.RetirerPreparateurPhysiqueLibre((LibMETIER.Equipes.Staffs.PreparateurPhysique)membreChoisi.ObjetStaff);
                        break;

                    case ConstantesCategorieStaff.IDENTIFIANT_SCOUT_STAFF:
                    case ConstantesCategorieStaff.IDENTIFIANT_SCOUT_TEAM:
                    case ConstantesCategorieStaff.IDENTIFIANT_SCOUT_CENTER:
                        Staffs_Memoire.RetirerScoutLibre((LibMETIER.Equipes.Staffs.Scout)membreChoisi.ObjetStaff);
                        break;
                }
            }

            // Every component under the central grid that implements IPageBPM, such as
            // SatisfactionTeamController, is refilled so open pages reflect the hire.
            IPageBPM[] list = GameController.This.grid_centre.GetComponentsInChildren<IPageBPM>();

            foreach (IPageBPM item in list)
            {
                item.Remplir();
            }

            // The refresh and the closing of the popup also run when no row was selected.
            GameController.This.RemoveWindowOver(this.gameObject);
            GameController.This.HideBackgroundPopup();
        }
        catch (System.Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// The arguments are ignored; the button state follows dataGrid1.SelectedIndex alone.
    /// </summary>
    public void dataGrid1_SelectionChanged(int index, object associatedObject)
    {
        if(dataGrid1.SelectedIndex > -1)
        {
            bouton_engager.IsEnabled = true;
        }
        else
        {
            bouton_engager.IsEnabled = false;
        }
    }
}

/// <summary>
/// Wraps one staff member for a grid row and fixes the salary offered to them.
/// </summary>
public class ListMemberStaff
{
    private MembreStaffEquipe _objetStaff;

    private double _salaireAnnuel;

    public ListMemberStaff(MembreStaffEquipe staffObjet)
    {
        _objetStaff = staffObjet;

        // The annual salary is computed once, at construction, from the staff type and renown
        // through Staff_CONSTANTES, then converted into the current currency. Changing
        // SalaireAnnuel later changes both the displayed text and the monthly salary set at
        // hiring.
        _salaireAnnuel = Devises_SVC.ConvertirSommeDansMonnaieCourante(Staff_CONSTANTES.RechercherSalaireEnFonctionTypeEtRenommee(staffObjet.TypeStaff, staffObjet.Renommee), 0);
    }

    public MembreStaffEquipe ObjetStaff { get { return _objetStaff; } set { _objetStaff = value; } }

    /// <summary>
    /// The country is looked up through Pays_SVC on every access and is not cached.
    /// </summary>
    public Pays CountryObject { get { return Pays_SVC.RechercherPaysParId(_objetStaff.NationaliteId); } }

    public double SalaireAnnuel { get { return _salaireAnnuel; } set { _salaireAnnuel = value; } }
    /// <summary>
    /// Display form of SalaireAnnuel: the value formatted by Utils.Pointf, a space, then the
    /// current currency abbreviation.
    /// </summary>
    public string SalaireAnnuelTexte { get { return Utils.Pointf(_salaireAnnuel) + " " + Devises_SVC.GetAbreviationDevise(); } }

    public double Renommee { get { return _objetStaff.Renommee; } }
}
