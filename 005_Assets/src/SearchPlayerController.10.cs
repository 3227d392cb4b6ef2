using System;
using System.Collections.Generic;
using Assets.Prefabs.Search;
using Assets.Scripts.UIElements;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using UnityEngine;

// Variables de la recherche de joueurs : contrôles de la page, colonnes, filtres et options d'affichage.
public partial class SearchPlayerController
{
    #region Contrôles
    public Datagrid dataGridView1;
    public ExtendedGrid dataGridCases;
    public ExtendedGrid liste_des_filtres;
    public ExtendedGrid liste_des_filtres_equipes;
    public ExtendedGrid grid_filtres_equipes;
    public GameObject ContentBloc;
    public GameObject panel1;
    public GameObject listeafficher;
    public ExtendedButton selection;
    public ExtendedButton button_filtre;
    public ExtendedButton button_filters_teams;
    public ExtendedButton button_display;
    public ExtendedButton button_plus;
    public ExtendedButton button1, button2, button3, button4, button5, button6;
    public ExtendedButton BoutonValider;
    public ExtendedButton BoutonValider2;
    public ExtendedButton BoutonValiderFiltres;
    public ExtendedTextController textBlock2;
    public ExtendedTextController textBlock_titre_filtres;
    public ExtendedTextController textBlock_titre_filtres_equipes;
    public ExtendedTextController textblock_trop_filtres;
    public ExtendedTextController textblock_too_many_results;
    #endregion

    #region Données
    // Colonnes affichées ou non (partagé avec ListeCasesRecherche et ObserverListe).
    public static bool[] CorrespondanceTrue;
    private ListColumnSearch[] _columns;
    public List<Joueur> mj;
    public List<Joueur> _joueursBloques;
    private List<ListeCasesRecherche> _DataCases;
    private List<ListeCritereRecherche> CorrespondanceAffichageFiltre;
    private string[] CorrespondanceStringOperateur;
    private List<Tuple<Equipe, ExtendedCheckbox>> _filtresEquipes;
    private List<Tuple<ComboBox, ComboBox, ComboBox, ExtendedButton, int, RectangleBackController, int>> _itemsFilters;
    private int[] IdPays;
    private string[] ComboPays;
    private string femme;
    private int _idAAfficher;
    private DateTime _dateRafraichissement;
    private bool _afficher_mon_equipe;
    private bool _afficher_joueurs_suivis;
    private bool _afficherSelectionnables;
    private bool afficher_cursus;
    private bool _hasFilterChanged;
    private bool _hasFilterTeamsChanged;
    #endregion
}
