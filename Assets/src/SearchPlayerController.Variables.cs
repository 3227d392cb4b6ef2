/*
 * Holds the player search page's state: references to its grids, buttons and texts, the table of
 * result columns, the filter criteria with their labels, the operator labels, the result lists,
 * the per-row filter controls and display flags. The column, criterion and operator labels are
 * read through GetStringFromResources when an instance's field initializers run, so they use the
 * language loaded at that moment. CorrespondanceTrue is static, so one visibility choice per
 * column is shared by every instance and by the other classes that read it.
 */
using System;
using System.Collections.Generic;
using Assets.Prefabs.Search;
using Assets.Scripts.UIElements;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using UnityEngine;
using static LibLOCA.Localisation;
using static Assets.Prefabs.Search.ListColumnSearch;
using static Assets.Prefabs.Search.ListeFiltres;

// Variables de la recherche de joueurs : contrôles de la page, colonnes, filtres et options d'affichage.
public partial class SearchPlayerController
{
    #region Contrôles
    /// <summary>
    /// The only Datagrid of the page; the other grids below are ExtendedGrid.
    /// </summary>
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
    /// <summary>
    /// Six buttons declared together, named only by number.
    /// </summary>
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
    // Une colonne par AddColumn de Init, dans le même ordre ; sans Tooltip, elle reste hors de la liste d'affichage.
    private ListColumnSearch[] _columns = {
        new ListColumnSearch(string.Empty, string.Empty, true, TYPE_COLUMN_ADD_TRACKING_LIST),
        new ListColumnSearch(string.Empty, string.Empty, true, TYPE_COLUMN_CALL_NATIONAL_TEAM),
        new ListColumnSearch(string.Empty, string.Empty, true, TYPE_COLUMN_STATE_PLAYER),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_NOM"), GetStringFromResources("LISTE_AFFICHAGE_NOM"), true, TYPE_COLUMN_NAME_PLAYER),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_AGE"), GetStringFromResources("LISTE_AFFICHAGE_AGE"), true, TYPE_COLUMN_AGE),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_NAT"), GetStringFromResources("LISTE_AFFICHAGE_NAT"), true, TYPE_COLUMN_NATIONALITE),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_POSTE"), GetStringFromResources("LISTE_AFFICHAGE_POSTE"), true, TYPE_COLUMN_POSTE),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_TAILLE"), GetStringFromResources("LISTE_AFFICHAGE_TAILLE"), true, TYPE_COLUMN_TAILLE),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_EQUIPE"), GetStringFromResources("LISTE_AFFICHAGE_EQUIPE"), true, TYPE_COLUMN_NAME_EQUIPE),
        new ListColumnSearch(GetStringFromResources("NIVEAU_ESTIME_JOUEUR"), GetStringFromResources("NIVEAU_ESTIME_JOUEUR_DESCRIPTION_X"), GetStringFromResources("NIVEAU_ESTIME_JOUEUR"), true, TYPE_COLUMN_NIVEAU_ESTIME),
        new ListColumnSearch(GetStringFromResources("RAPPORT_I_0"), GetStringFromResources("JOUEUR_SCOUT_POTENTIEL_DESCRIPTION"), GetStringFromResources("RAPPORT_I_0"), false, TYPE_COLUMN_POTENTIEL_ESTIME),
        new ListColumnSearch(GetStringFromResources("JOUEUR_DETAIL_FREQUENCE"), GetStringFromResources("JOUEUR_SCOUT_BLESSURES_EXPLICATIONS"), GetStringFromResources("JOUEUR_DETAIL_FREQUENCE"), false, TYPE_COLUMN_INJURY_FREQUENCY),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_VALEUR"), GetStringFromResources("LISTE_AFFICHAGE_VALEUR"), false, TYPE_COLUMN_VALEUR),
        new ListColumnSearch(string.Empty, string.Empty, false, TYPE_COLUMN_CURSUS_NBA),
        new ListColumnSearch(GetStringFromResources("LISTE_INTERET_RENOMMEE"), GetStringFromResources("JOUEUR_INTERET_RENOMMEE_EXPLICATIONS"), GetStringFromResources("LISTE_INTERET_RENOMMEE"), false, TYPE_COLUMN_FAME_INTEREST),
        new ListColumnSearch(GetStringFromResources("LISTE_INTERET_VILLE"), GetStringFromResources("JOUEUR_INTERET_VILLE_EXPLICATIONS"), GetStringFromResources("LISTE_INTERET_VILLE"), false, TYPE_COLUMN_TOWN_INTEREST),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_3PTS"), GetStringFromResources("LISTE_AFFICHAGE_3PTS"), false, TYPE_COLUMN_NOTE_3PTS),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_2PTS"), GetStringFromResources("LISTE_AFFICHAGE_2PTS"), false, TYPE_COLUMN_NOTE_2PTS),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_LF"), GetStringFromResources("LISTE_AFFICHAGE_LF"), false, TYPE_COLUMN_NOTE_LF),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_DINT"), GetStringFromResources("LISTE_AFFICHAGE_DINT"), false, TYPE_COLUMN_NOTE_DINT),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_DEXT"), GetStringFromResources("LISTE_AFFICHAGE_DEXT"), false, TYPE_COLUMN_NOTE_DEXT),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_INT"), GetStringFromResources("LISTE_AFFICHAGE_INT"), false, TYPE_COLUMN_NOTE_INTERCEPTION),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_RDEF"), GetStringFromResources("LISTE_AFFICHAGE_RDEF"), false, TYPE_COLUMN_NOTE_RDEF),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_ROFF"), GetStringFromResources("LISTE_AFFICHAGE_ROFF"), false, TYPE_COLUMN_NOTE_ROFF),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_DRI"), GetStringFromResources("LISTE_AFFICHAGE_DRI"), false, TYPE_COLUMN_NOTE_DRIBBLE),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_PAS"), GetStringFromResources("LISTE_AFFICHAGE_PAS"), false, TYPE_COLUMN_NOTE_PASSE),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_PEN"), GetStringFromResources("LISTE_AFFICHAGE_PEN"), false, TYPE_COLUMN_NOTE_PENETRATION),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_CON"), GetStringFromResources("LISTE_AFFICHAGE_CON"), false, TYPE_COLUMN_NOTE_CONTRE),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_TINT"), GetStringFromResources("LISTE_AFFICHAGE_TINT"), false, TYPE_COLUMN_NOTE_TINT),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_COL"), GetStringFromResources("LISTE_AFFICHAGE_COL"), false, TYPE_COLUMN_NOTE_COLLECTIF),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_SF"), GetStringFromResources("LISTE_AFFICHAGE_SF"), false, TYPE_COLUMN_NOTE_SF),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_PLA"), GetStringFromResources("LISTE_AFFICHAGE_PLA"), false, TYPE_COLUMN_NOTE_PLACEMENT),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_INF"), GetStringFromResources("LISTE_AFFICHAGE_INF"), false, TYPE_COLUMN_NOTE_INFLUENCE),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_VIT"), GetStringFromResources("LISTE_AFFICHAGE_VIT"), false, TYPE_COLUMN_NOTE_VITESSE),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_END"), GetStringFromResources("LISTE_AFFICHAGE_END"), false, TYPE_COLUMN_NOTE_ENDURANCE),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_DET"), GetStringFromResources("LISTE_AFFICHAGE_DET"), false, TYPE_COLUMN_NOTE_DETENTE),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_PUI"), GetStringFromResources("LISTE_AFFICHAGE_PUI"), false, TYPE_COLUMN_NOTE_PUISSANCE),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_EXP"), GetStringFromResources("LISTE_AFFICHAGE_EXP"), false, TYPE_COLUMN_NOTE_EXPERIENCE),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_CRE"), GetStringFromResources("LISTE_AFFICHAGE_CRE"), false, TYPE_COLUMN_NOTE_CREATION),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_PLO"), GetStringFromResources("LISTE_AFFICHAGE_PLO"), false, TYPE_COLUMN_NOTE_EXPLOSIVITE),
        new ListColumnSearch(GetStringFromResources("LISTE_COLONNE_ACC"), GetStringFromResources("LISTE_AFFICHAGE_ACC"), false, TYPE_COLUMN_NOTE_ACCELERATION),
        new ListColumnSearch(GetStringFromResources("LISTE_REG"), GetStringFromResources("JOUEUR_DETAIL_REGULARITE"), false, TYPE_COLUMN_NOTE_REGULARITE),
        new ListColumnSearch(string.Empty, string.Empty, false, TYPE_COLUMN_CURSUS)
    };
    /// <summary>
    /// Has no initializer, so it is null until assigned; the same holds for _joueursBloques and
    /// _DataCases.
    /// </summary>
    public List<Joueur> mj;
    public List<Joueur> _joueursBloques;
    /// <summary>
    /// Items of type ListeCasesRecherche, the class that shares CorrespondanceTrue with this page.
    /// </summary>
    private List<ListeCasesRecherche> _DataCases;
    // Les critères proposés aux filtres ; Init nomme celui du cursus.
    private List<ListeCritereRecherche> CorrespondanceAffichageFiltre = new List<ListeCritereRecherche> {
        new ListeCritereRecherche(TYPE_FILTRE_AGE, GetStringFromResources("LISTE_AFFICHAGE_AGE")),
        new ListeCritereRecherche(TYPE_FILTRE_NATIONALITE, GetStringFromResources("LISTE_AFFICHAGE_NAT")),
        new ListeCritereRecherche(TYPE_FILTRE_CONTRAT, GetStringFromResources("JOUEUR_DETAIL_CONTRAT")),
        new ListeCritereRecherche(TYPE_FILTRE_POSTE, GetStringFromResources("LISTE_AFFICHAGE_POSTE")),
        new ListeCritereRecherche(TYPE_FILTRE_TAILLE, GetStringFromResources("LISTE_AFFICHAGE_TAILLE")),
        new ListeCritereRecherche(TYPE_FILTRE_VALEUR, GetStringFromResources("LISTE_AFFICHAGE_VALEUR")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_3PTS, GetStringFromResources("LISTE_AFFICHAGE_3PTS")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_2PTS, GetStringFromResources("LISTE_AFFICHAGE_2PTS")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_LF, GetStringFromResources("LISTE_AFFICHAGE_LF")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_DINT, GetStringFromResources("LISTE_AFFICHAGE_DINT")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_DEXT, GetStringFromResources("LISTE_AFFICHAGE_DEXT")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_INTERCEPTION, GetStringFromResources("LISTE_AFFICHAGE_INT")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_RDEF, GetStringFromResources("LISTE_AFFICHAGE_RDEF")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_ROFF, GetStringFromResources("LISTE_AFFICHAGE_ROFF")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_DRIBBLE, GetStringFromResources("LISTE_AFFICHAGE_DRI")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_PASSE, GetStringFromResources("LISTE_AFFICHAGE_PAS")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_PENETRATION, GetStringFromResources("LISTE_AFFICHAGE_PEN")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_CONTRE, GetStringFromResources("LISTE_AFFICHAGE_CON")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_TINT, GetStringFromResources("LISTE_AFFICHAGE_TINT")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_COLLECTIF, GetStringFromResources("LISTE_AFFICHAGE_COL")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_SF, GetStringFromResources("LISTE_AFFICHAGE_SF")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_PLACEMENT, GetStringFromResources("LISTE_AFFICHAGE_PLA")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_INFLUENCE, GetStringFromResources("LISTE_AFFICHAGE_INF")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_VITESSE, GetStringFromResources("LISTE_AFFICHAGE_VIT")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_ENDURANCE, GetStringFromResources("LISTE_AFFICHAGE_END")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_DETENTE, GetStringFromResources("LISTE_AFFICHAGE_DET")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_PUISSANCE, GetStringFromResources("LISTE_AFFICHAGE_PUI")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_EXPERIENCE, GetStringFromResources("LISTE_AFFICHAGE_EXP")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_CREATION, GetStringFromResources("LISTE_AFFICHAGE_CRE")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_EXPLOSIVITE, GetStringFromResources("LISTE_AFFICHAGE_PLO")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_ACCELERATION, GetStringFromResources("LISTE_AFFICHAGE_ACC")),
        new ListeCritereRecherche(TYPE_FILTRE_SEXE, GetStringFromResources("TYPE_SEXE")),
        new ListeCritereRecherche(TYPE_FILTRE_NOTE_REGULARITE, GetStringFromResources("JOUEUR_DETAIL_REGULARITE")),
        new ListeCritereRecherche(TYPE_FILTRE_STATUT, GetStringFromResources("LABEL_STATUT_JOUEUR")),
        new ListeCritereRecherche(TYPE_FILTRE_LANGUE_PARLEE, GetStringFromResources("HUMAIN_LANGUES_PARLEES")),
        new ListeCritereRecherche(TYPE_FILTRE_CURSUS_NBA, string.Empty),
        new ListeCritereRecherche(TYPE_FILTRE_NIVEAU_ESTIME, GetStringFromResources("NIVEAU_ESTIME_JOUEUR")),
        new ListeCritereRecherche(TYPE_FILTRE_NIVEAU_POTENTIAL, GetStringFromResources("RAPPORT_I_0")),
        new ListeCritereRecherche(TYPE_FILTRE_INJURY_FREQUENCY, GetStringFromResources("JOUEUR_DETAIL_FREQUENCE")),
        new ListeCritereRecherche(TYPE_FILTRE_JOUE_EN_C1, GetStringFromResources("SEARCH_CHAMPIONNAT"))
    };
    // Libellés des opérateurs, dans l'ordre des codes TYPE_OPERATEUR_ de Recherches_CONSTANTES.
    private string[] CorrespondanceStringOperateur = {
        GetStringFromResources("TYPE_OPERATEUR_DIFFERENT"),
        GetStringFromResources("TYPE_OPERATEUR_EGAL"),
        GetStringFromResources("TYPE_OPERATEUR_INFERIEUR"),
        GetStringFromResources("TYPE_OPERATEUR_SUPERIEUR"),
        GetStringFromResources("TYPE_OPERATEUR_EST"),
        GetStringFromResources("TYPE_OPERATEUR_NEST_PAS"),
        GetStringFromResources("TYPE_OPERATEUR_CONTIENT_SINGULIER"),
        GetStringFromResources("TYPE_OPERATEUR_CONTIENT_PAS_SINGULIER"),
        GetStringFromResources("TYPE_OPERATEUR_CONTIENT_PLURIEL"),
        GetStringFromResources("TYPE_OPERATEUR_CONTIENT_PAS_PLURIEL")
    };
    /// <summary>
    /// Each team is paired with its own checkbox, so a team's checked state is read from the same
    /// tuple.
    /// </summary>
    private List<Tuple<Equipe, ExtendedCheckbox>> _filtresEquipes;
    /// <summary>
    /// One tuple per filter row: three combo boxes, a button, an int, a RectangleBackController and
    /// a second int. Code reading them must keep this item order.
    /// </summary>
    private List<Tuple<ComboBox, ComboBox, ComboBox, ExtendedButton, int, RectangleBackController, int>> _itemsFilters;
    /// <summary>
    /// Declared without initializer, so null until filled, like ComboPays.
    /// </summary>
    private int[] IdPays;
    private string[] ComboPays;
    private string femme;
    /// <summary>
    /// Starts at 0 until assigned.
    /// </summary>
    private int _idAAfficher;
    /// <summary>
    /// Holds DateTime.MinValue until first assigned.
    /// </summary>
    private DateTime _dateRafraichissement;
    /// <summary>
    /// The display flags below all start false until set.
    /// </summary>
    private bool _afficher_mon_equipe;
    private bool _afficher_joueurs_suivis;
    private bool _afficherSelectionnables;
    private bool afficher_cursus;
    /// <summary>
    /// Changes to the general filters and to the team filters are tracked separately, each starting
    /// false.
    /// </summary>
    private bool _hasFilterChanged;
    private bool _hasFilterTeamsChanged;
    #endregion
}
