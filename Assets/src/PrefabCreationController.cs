/*
 * Holds Inspector references to UI and page prefabs, and runs a tag-based object pool for reusable
 * UI elements. On Start, a coroutine builds one queue per configured pool entry. Each queue holds
 * inactive copies parented under this object and tagged "Pooled" plus the pool type name.
 * GetPooledObject hands out an activated instance, growing the pool when allowed.
 * DestroyPooledObject resets a returned instance and requeues it under the type read back from its
 * tag. Helpers build grid background rectangles and auto-sized text blocks from the pool, and
 * ClearChildren empties a hierarchy. Every pool lookup needs initPools to have run first, since
 * poolDictionary is only created there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.UIElements;
using LibTRANSVERSE.Helper;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PrefabCreationController : MonoBehaviour
{
    #region Properties
    /// <summary>
    /// Prefab references assigned in the Inspector; each stays null unless set there.
    /// </summary>
    [Header("UI Components")]
    public GameObject GridInfo;
    public GameObject Separator;
    public GameObject Checkbox;
    public GameObject RadioButton;
    public GameObject Blocs;
    public GameObject FileBrowser;

    [Header("Coach pages"), Space]
    public GameObject CoachAwards;
    public GameObject CoachDetails;
    public GameObject CareerCoach;
    public GameObject PrizeListCoach;
    public GameObject SearchNewTeam;

    [Header("Competition pages"), Space]
    public GameObject CompetitionDetails;
    public GameObject CompetitionTrophies;
    public GameObject CompetitionStats;
    public GameObject CompetitionStandings;
    public GameObject CompetitionTeams;
    public GameObject CompetitionScheduleGeneric;
    public GameObject CompetitionSchedule;
    public GameObject CompetitionSchedule_PhaseClassement;
    public GameObject CompetitionSchedule_PhaseElimination;
    public GameObject Playoffs_Team;
    public GameObject Playoffs_Dual;
    public GameObject Playoffs_DisplayBrackets;
    public GameObject Playoffs;
    public GameObject SummaryDraft;
    public GameObject CompetitionDraft;
    public GameObject ChoiceUserDraft;
    public GameObject SimulationDraft;
    public GameObject CompetitionListAwards;
    public GameObject CompetitionCourseAuxTrophees;
    public GameObject CompetitionAwards;
    public GameObject Competition_Records;
    public GameObject Competition_Records_Phase;
    public GameObject Competition_Records_Game;
    public GameObject Competition_Records_Totals;
    public GameObject Competitions_Informations;

    [Header("Contract pages"), Space]
    public GameObject ContractScoutReport;
    public GameObject SatisfactionContractOffer;
    public GameObject SendLoanOffer;
    public GameObject SendBuyOffer;

    public GameObject SendTransferOffer;
    public GameObject SendContract;
    public GameObject SendContractNBA;
    public GameObject SendTransferPlayer;
    public GameObject SummaryTransfers;

    [Space]
    public GameObject SendTrade;
    public GameObject SendTradePlayer;
    public GameObject SendTradeTeam;
    public GameObject SendTradeAddCondition;

    [Header("Datagrid pages"), Space]
    public GameObject CellButton;
    public GameObject CellImage;
    public GameObject CellImageStars;
    public GameObject CellText;
    public GameObject CellTextSimple;
    public GameObject CellHyperlink;
    public GameObject CellButtonShortlist;
    public GameObject CellButtonHelp;
    public GameObject CellButtonWarning;
    public GameObject CellCombobox;
    public GameObject CellCheckbox;
    public GameObject CellLastGames;
    public GameObject CellStatePlayer;
    public GameObject CellMultipleButtons;
    public GameObject CellSlider;
    public GameObject CellPercentageChart;

    public GameObject RowDatagrid;

    [Header("Games"), Space]
    public GameObject BallDefault;

    [Header("Games pages"), Space]
    public GameObject Pregame;
    public GameObject GameWindowComments;
    public GameObject GameWindowTopScorers;
    public GameObject GameWindowLiveResults;
    public GameObject GameWindowStatsPlayers;
    public GameObject GameWindowPlayers;
    public GameObject GameWindowPlayByPlay;
    public GameObject GameWindowComparisonStats;
    public GameObject GameWindowScoreEvolution;
    public GameObject GameResults;
    public GameObject PopupSimulateOrPlay;
    public GameObject PopupEndGame;
    public GameObject GamesTimeout;
    public GameObject GameNextPlay;

    [Space]
    public GameObject PregameLastGames;
    public GameObject PregameMainPlayer;
    public GameObject PregameComparisonStatsTeams;
    public GameObject PregamePresentation;
    public GameObject PregameStatistics;

    [Header("Geography"), Space]
    public GameObject MapWorld;

    [Header("Information Simulation"), Space]
    public GameObject InformationSimulationGameResultTemplate;
    public GameObject InformationSimulationRecordTemplate;
    public GameObject InformationSimulationEmailTemplate;
    public GameObject InformationSimulationInjuryTemplate;
    public GameObject InformationSimulationTradeSuccessfulTemplate;
    public GameObject InformationSimulationSignaturePlayerTemplate;
    public GameObject InformationSimulationStatTemplate;
    public GameObject InformationSimulationStatPlayerTemplate;
    public GameObject InformationSimulationStatTeamTemplate;
    public GameObject InformationSimulationDefaultTemplate;


    [Header("Home pages"), Space]

    public GameObject LoadCareer;
    public GameObject NewCareer;
    public GameObject ChooseTeam;
    public GameObject PlayableCompetitions;
    public GameObject Options;
    public GameObject OptionsCareer;
    public GameObject TutorielsBasketball;
    public GameObject SelectionTeamNewCareer;
    public GameObject CreateTeam;
    public GameObject Manual;
    public GameObject Home;
    public GameObject Credits;

    [Header("Modding pages"), Space]
    public GameObject EditMod;
    public GameObject DuplicateMod;
    public GameObject Modding;

    [Header("Plays pages"), Space]

    public GameObject EditPlay;
    public GameObject CreationPlay;
    public GameObject LoadPlay;
    public GameObject PlaysPion;
    public GameObject PlaysBall;

    [Header("Player pages"), Space]
    public GameObject PlayerDetails;
    public GameObject PlayerLastGames;
    public GameObject PlayerAwards;
    public GameObject PlayerContract;
    public GameObject PlayerScoutReport;
    public GameObject PlayerMoral;
    public GameObject PlayerShape;
    public GameObject PlayerTrainings;
    public GameObject PlayerInterests;
    public GameObject PlayerRecordsGame;
    public GameObject PlayerRecordsTotals;
    public GameObject PlayerRecords;
    public GameObject PlayerDetailedStatistics;
    public GameObject PlayerStatsOverMap;
    public GameObject CareerPlayer;
    public GameObject PlayerComparison;
    public GameObject PlayerProfile;
    [Space]
    public GameObject InvitPlayerToVisitFacilities;
    public GameObject VisitPlayer;
    public GameObject CallPlayer;
    public GameObject PlayerEvolutionStatus;


    [Header("Schedules"), Space]
    public GameObject ScheduleSimulationDay;
    public GameObject ConfirmationSimulation;
    public GameObject ScheduleTeam;

    [Header("Scouting"), Space]
    public GameObject ScoutingAskNewScouting;
    public GameObject ObserverScouting;
    public GameObject InformationScoutTemplate;


    [Header("Search pages"), Space]
    public GameObject ProspectPages;
    public GameObject Search;
    public GameObject SearchCoaches;
    public GameObject SearchCompetitions;
    public GameObject SearchTeamsByName;
    public GameObject SearchPlayers;

    [Header("Team pages"), Space]
    public GameObject TeamArena;
    public GameObject TeamDetails;
    public GameObject TeamLastGamesDetails;
    public GameObject TeamPrizeList;
    public GameObject TeamPlayers;
    public GameObject TeamSatisfaction;
    public GameObject TeamChangeObjective;
    public GameObject TeamHireStaff;
    public GameObject TeamSummaryStaff;
    public GameObject TeamStatsPlayers;
    public GameObject TeamRoster;
    public GameObject TeamSelectionnables;
    public GameObject Team_Records;
    public GameObject Team_Records_Phase;
    public GameObject Team_Records_Game;
    public GameObject Team_Records_Totals;
    public GameObject TeamSituation;
    public GameObject TeamStandingsInCompetitions;
    public GameObject TeamFinances;

    [Space]
    public GameObject ItemLogo;
    public GameObject DisplayResourcesLogo;
    public GameObject CreateLogo;

    [Header("Training pages"), Space]
    public GameObject TrainingsEvolutionPlayer;
    public GameObject ManagingTrainings;
    public GameObject TrainingsIndividual;
    public GameObject TrainingsCollective;
    public GameObject TrainingsParameters;

    [Header("Pooling"), Space]
    public List<ObjectPoolItem> pools;
    /// <summary>
    /// Keyed by typeObject.ToString(), for example "CellText". It stays null until initPools runs.
    /// </summary>
    public Dictionary<string, ObjectPoolItem> poolDictionary;

    #endregion

    // Use this for initialization
    void Start()
    {
        // Unity runs a coroutine synchronously up to its first yield, and initPools does all its
        // work before yielding. So every pool is filled before Start returns.
        StartCoroutine(initPools());

    }

    void Update()
    {

    }

    #region Elements graphiques

    /// <summary>
    /// Takes a RectangleBack from the pool to serve as the background of grid row i. The
    /// GridElement values stretch it over the row and over columnSpan columns, and the transform is
    /// zeroed at the top-left so that layout alone positions it.
    /// </summary>
    public GameObject GetRectangleBack(int i, int columnSpan = 1)
    {
        GameObject resultGO = GetPooledObject(ObjectPoolItem.PoolObjectType.RectangleBack);
        resultGO.name = "Rectangle back " + i;

        RectangleBackController result = resultGO.GetComponent<RectangleBackController>();
        // Even rows get the alternate colour: rows 0, 2 and 4 are alternate, rows 1 and 3 are not.
        result.IsAlternateColor = i % 2 == 0;

        GridElement ge = resultGO.GetComponent<GridElement>();
        ge.columnSpan = columnSpan;

        ge.row = i;
        ge.IsStretchedToColumn = true;
        ge.IsStretchedToRow = true;


        RectTransform result_rt = (RectTransform)resultGO.transform;
        result_rt.anchorMax = new Vector2(0, 1);
        result_rt.anchorMin = new Vector2(0, 1);
        result_rt.pivot = new Vector2(0, 1);

        result_rt.localPosition = new Vector2(0, 0);
        result_rt.anchoredPosition = new Vector2(0, 0);

        return resultGO;
    }

    /// <summary>
    /// The alignment argument only drives the anchors and pivot below. The text inside is always
    /// aligned top-left.
    /// </summary>
    public GameObject GetDefaultTextblock(string txt, TextAlignmentOptions alignment)
    {
        GameObject resultGO = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText);

        ExtendedTextController result = resultGO.GetComponent<ExtendedTextController>();
        result.SetText(txt);

        result.m_TextMeshPro.alignment = TextAlignmentOptions.TopLeft;

        // Preferred-size fitting on both axes shrinks the rect to the text. The GetComponent
        // result is used directly, so the prefab must carry a ContentSizeFitter.
        ContentSizeFitter csf = resultGO.GetComponent<ContentSizeFitter>();
        csf.enabled = true;
        csf.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        csf.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        RectTransform result_rt = (RectTransform)resultGO.transform;

        // Anchors and pivot share one point, so the block grows away from that point. For
        // MidlineRight the point is (1, 0.5): the text's right edge sits on the parent's right
        // centre and widens leftward. Any other alignment leaves the anchors and pivot as the
        // instance already has them.
        switch (alignment)
        {
            case TextAlignmentOptions.MidlineLeft:
                result_rt.pivot = new Vector2(0, 0.5f);
                result_rt.anchorMin = new Vector2(0, 0.5f);
                result_rt.anchorMax = new Vector2(0, 0.5f);
                break;
            case TextAlignmentOptions.MidlineRight:
                result_rt.anchorMin = new Vector2(1, 0.5f);
                result_rt.anchorMax = new Vector2(1, 0.5f);
                result_rt.pivot = new Vector2(1, 0.5f);
                break;
            case TextAlignmentOptions.Midline:
                result_rt.anchorMin = new Vector2(0.5f, 0.5f); // bottomleft
                result_rt.anchorMax = new Vector2(0.5f, 0.5f); // topright
                result_rt.pivot = new Vector2(0.5f, 0.5f);
                break;

        }

        return resultGO;
    }

    /// <summary>
    /// Anchors spanning (0,0) to (1,1) with zero offsets make the content fill its parent exactly,
    /// whatever it had before.
    /// </summary>
    public void ResetTransformStretch(GameObject content)
    {
        RectTransform rectTransform = (RectTransform)content.transform;
        rectTransform.anchorMin = Vector2.zero;
        rectTransform.anchorMax = Vector2.one;
        rectTransform.pivot = new Vector2(0.5f, 0.5f);
        rectTransform.offsetMin = Vector2.zero;
        rectTransform.offsetMax = Vector2.zero;
    }

    #endregion

    #region Pooling

    /// <summary>
    /// Builds each queue with amountToPool inactive instances. An amount of 0 gives an empty queue,
    /// so that type then depends on shouldExpand.
    /// </summary>
    IEnumerator initPools()
    {

        poolDictionary = new Dictionary<string, ObjectPoolItem>();

        foreach (ObjectPoolItem pool in pools)
        {
            Queue<GameObject> pooledObjects = new Queue<GameObject>();
            for (int i = 0; i < pool.amountToPool; i++)
            {
                GameObject obj = Instantiate(pool.objectToPool);
                // Idle instances live under this controller, which is also where
                // DestroyPooledObject moves returned objects.
                obj.transform.SetParent(this.transform);
                // Unity refuses to assign a tag that is not defined in the project's tag list, so
                // each "Pooled" plus type name must exist there.
                obj.tag = tagPooledObject + pool.typeObject.ToString();
                obj.SetActive(false);
                pooledObjects.Enqueue(obj);
            }

            pool.ListPooledObjects = pooledObjects;
            // Dictionary.Add throws if two entries share a typeObject, which stops the loop and
            // leaves later pools unregistered.
            poolDictionary.Add(pool.typeObject.ToString(), pool);
        }

        yield return null;
    }

    /// <summary>
    /// Returns an object to its pool, or destroys it when it is not to be reused. Exceptions are
    /// logged with the object's name and not rethrown.
    /// </summary>
    public void DestroyPooledObject(GameObject objectToDestroy)
    {
        try
        {
            // Objects without the Pooled tag prefix, and any whose tag contains ExtendedText, are
            // not requeued. Their pooled descendants are returned first, then the object itself is
            // deactivated and destroyed.
            if (!IsPooledObject(objectToDestroy) || objectToDestroy.tag.Contains("ExtendedText"))
            {
                // Destroy it recursively. The children won't be destroyed because we can't know if they are shared with others GameObject
                FindAndDestroyPooledObjects(objectToDestroy);

                objectToDestroy.gameObject.SetActive(false);
                // UTILISEE UNIQUEMENT POUR LES ELEMENTS UI
                Destroy(objectToDestroy);
                return;
            }

            // Deactivated before reparenting so that it does not show or lay out while it sits
            // under the controller.
            objectToDestroy.SetActive(false);

            // With worldPositionStays false, the local position, rotation and scale are kept as
            // they are, relative to the new parent.
            objectToDestroy.transform.SetParent(transform, false);
            // Clears grid placement so the next user starts from default row and column values.
            GridElement ge = objectToDestroy.GetComponent<GridElement>();
            if (ge != null)
                ge.ResetValues();

            // Per-type cleanup keyed on the full tag, clearing content that would otherwise leak
            // into the next use of the instance.
            switch (objectToDestroy.tag)
            {
                case "PooledCellText":
                    CellText cellText = objectToDestroy.GetComponent<CellText>();
                    cellText.textController.SetText(null);
                    break;
                case "PooledCellTextSimple":
                    CellTextSimple cts = objectToDestroy.GetComponent<CellTextSimple>();
                    cts.textController.text = string.Empty;
                    break;
                case "PooledExtendedCheckbox":
                    ExtendedCheckbox ec = objectToDestroy.GetComponent<ExtendedCheckbox>();
                    // A checkbox disabled by a previous user comes back enabled.
                    ec.IsEnabled = true;
                    break;
                case "PooledCellHyperlink":
                    CellHyperlink ch = objectToDestroy.GetComponent<CellHyperlink>();
                    ch.textcomponent.SetText(null);
                    break;
                case "PooledExtendedText":
                    ExtendedTextController ext = objectToDestroy.GetComponent<ExtendedTextController>();
                    ext.m_TextMeshPro.alignment = TextAlignmentOptions.TopLeft;
                    ext.IsUpper = false;
                    ext.m_TextMeshPro.enableAutoSizing = false;
                    ext.SetText(null);
                    ext.TextColor = GameController.This.StylesResources.ColorText;
                    ext.FontSize = FontSizes.Normal;
                    ext.RefreshFontSize();
                    ContentSizeFitter csf = ext.GetComponent<ContentSizeFitter>();
                    if (csf != null)
                    {
                        csf.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                        csf.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
                    }
                    break;
            }

            // Remove "Pooled" from name. (Pooled<PoolObjectType>)
            string type = objectToDestroy.tag.Substring(tagPooledObject.Length);
            if (poolDictionary.ContainsKey(type))
                poolDictionary[type].ListPooledObjects.Enqueue(objectToDestroy);
        }
        catch (Exception ex)
        {

            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod() + ">" + objectToDestroy.name);
        }

    }

    /// <summary>
    /// Each object is returned on its own, so a failure on one is logged inside DestroyPooledObject
    /// and the rest are still processed.
    /// </summary>
    public void DestroyPooledObjects(List<GameObject> objectsToDestroy)
    {
        foreach (GameObject go in objectsToDestroy)
        {
            DestroyPooledObject(go);
        }
    }


    /// <summary>
    /// Hands out a ready, active instance of the given type. The instance stays parented under this
    /// controller until the caller reparents it.
    /// </summary>
    public GameObject GetPooledObject(ObjectPoolItem.PoolObjectType type)
    {

        try
        {
            // An unknown type, or a call before initPools, throws here. The catch logs it and the
            // method returns null.
            if (poolDictionary[type.ToString()].ListPooledObjects.Count > 0)
            {
                GameObject queuedObject = poolDictionary[type.ToString()].ListPooledObjects.Dequeue();
                queuedObject.SetActive(true);
                return queuedObject;
            }
            else
            {
                if (poolDictionary[type.ToString()].shouldExpand)
                {
                    // A grown instance gets no parent but carries the same Pooled tag. When it is
                    // later returned, DestroyPooledObject enqueues it, so the pool grows
                    // permanently.
                    GameObject newObject = Instantiate(poolDictionary[type.ToString()].objectToPool);
                    newObject.SetActive(true);
                    newObject.tag = tagPooledObject + type.ToString();
                    return newObject;
                }
            }
        }
        catch (Exception ex)
        {

            // The log includes the current queue size, or "none" when the dictionary or key is
            // missing.
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod() + ">" + type + "> nb items : " + (poolDictionary != null && poolDictionary.ContainsKey(type.ToString()) ? poolDictionary[type.ToString()].ListPooledObjects.Count.ToString() : "none"));
        }

        // Reached when the queue is empty and growth is off, or after a logged exception. Callers
        // get null in both cases.
        return null;
    }




    #endregion

    /// <summary>
    /// One prefix shared by the tags set on pooled objects, by IsPooledObject and by the substring
    /// that recovers the pool key.
    /// </summary>
    public const string tagPooledObject = "Pooled";

    public bool IsPooledObject(GameObject gameObject)
    {
        // Matching is by tag prefix only. Any object tagged "Pooled…" counts, whether or not a
        // pool with that key exists.
        return gameObject != null && gameObject.tag.StartsWith(tagPooledObject);
    }

    public void FindAndDestroyPooledObjects(GameObject go)
    {
        // The helper's result list is passed to DestroyPooledObjects through
        // GameController.This.Prefabs rather than this instance.
        List<GameObject> objectsToDestroy = TransformUtilities.FindObjectWhereTagStartsWith(go, tagPooledObject);
        GameController.This.Prefabs.DestroyPooledObjects(objectsToDestroy);
    }

    /// <summary>
    /// Pooled descendants go first, and requeued ones are reparented to the controller, so the loop
    /// below only destroys what remains. Unity defers Object.Destroy to the end of the frame, which
    /// lets the loop walk the transform while destroying its children.
    /// </summary>
    public void ClearChildren(GameObject gameObject)
    {
        FindAndDestroyPooledObjects(gameObject);
        // Destroy other objects
        foreach (Transform child in gameObject.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }
}
