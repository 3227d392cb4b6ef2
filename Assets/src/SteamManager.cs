/*
 * Wraps Steamworks.NET for a Unity game: one persistent component starts the Steam API in Awake,
 * pumps its callbacks in Update and shuts it down in OnDestroy. Publishing runs as a chain of
 * asynchronous results: PublishToWorkshop either creates a Workshop item (continued in
 * OnItemCreated) or goes straight to SubmitItem, and OnItemSubmitted reports the outcome through
 * the caller's delegates. Listing subscribed mods is a second chain: RechercherTousLesModsSurSteam
 * enumerates subscriptions, OnRemoteStorageEnumerateUserSubscribedFilesResult keeps the installed
 * ones and queries their details, OnSteamUGCRequestUGCDetailsResult fills titles, visibility,
 * previews and tags, and callBackFnItemQueryOnDone filters, sorts and hands the list back. Each
 * chain keeps its progress in instance fields, so starting a second publish or search before the
 * first finishes overwrites that state.
 */
using LibMEMOIRE.Partie;
using LibMEMOIRE.Steam;
using LibMETIER.Modding;
using LibSVC;
using LibSVC.Steam;

using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using Steamworks;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

using UnityEngine.Events;
using LibLOCA;
using System.Xml.Serialization;

/// <summary>
/// The attribute stops a second SteamManager on the same GameObject; the check at the top of Awake
/// covers copies on other GameObjects.
/// </summary>
[DisallowMultipleComponent]
public class SteamManager : MonoBehaviour
{
    /// <summary>
    /// Called every frame from Update with the running update handle while a publish is in
    /// progress, so the caller can read upload progress from it.
    /// </summary>
    public delegate void UpdateProgressBarDelegate(UGCUpdateHandle_t handle);
    /// <summary>
    /// Receives the published item after a successful submit, with m_PublishedFileId already filled
    /// in when the item was newly created.
    /// </summary>
    public delegate void PublishingDoneDelegate(ItemWorkshop item);
    /// <summary>
    /// Invoked on an I/O failure or a non-OK result during either item creation or submission.
    /// </summary>
    public delegate void PublishingErrorDelegate();
    /// <summary>
    /// Receives the final filtered, title-sorted list from the subscribed-items search.
    /// </summary>
    public delegate void GetItemsFromWorkshop(List<ItemWorkshop> items);

    #region Actions

    /// <summary>
    /// The single app id passed to RestartAppIfNecessary, CreateItem and StartItemUpdate.
    /// </summary>
    private const uint SteamAppId = 0u;

    /// <summary>
    /// Set in Awake (or in OnEnable if still null) and cleared in OnDestroy only by the instance it
    /// points to.
    /// </summary>
    private static SteamManager s_instance;

    /// <summary>
    /// Static, so it outlives a destroyed instance; it is set only after SteamAPI.Init succeeds,
    /// after which any later Awake that passes the duplicate check throws.
    /// </summary>
    private static bool s_EverInialized;

    /// <summary>
    /// True only once SteamAPI.Init has returned true; Update, OnEnable and the language and
    /// achievement methods do nothing Steam-related while it is false.
    /// </summary>
    private bool m_bInitialized;

    /// <summary>
    /// Holds the delegate handed to SetWarningMessageHook, and its null check lets OnEnable
    /// register the hook only once per instance.
    /// </summary>
    private Steamworks.SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;

    /// <summary>
    /// Created in OnEnable; Set binds an asynchronous call to OnItemCreated, which then runs from
    /// SteamAPI.RunCallbacks inside Update.
    /// </summary>
    protected CallResult<CreateItemResult_t> m_itemCreated;

    /// <summary>
    /// Same pattern as m_itemCreated, bound to OnItemSubmitted each time SubmitItem sends an
    /// update.
    /// </summary>
    protected CallResult<SubmitItemUpdateResult_t> m_itemSubmitted;

    /// <summary>
    /// Bound by RechercherTousLesModsSurSteam to the enumeration call so its result reaches
    /// OnRemoteStorageEnumerateUserSubscribedFilesResult.
    /// </summary>
    protected CallResult<RemoteStorageEnumerateUserSubscribedFilesResult_t> RemoteStorageEnumerateUserSubscribedFilesResult;

    private List<CallResult<SteamUGCRequestUGCDetailsResult_t>> m_RequestUGGDetailsResult;
    /// <summary>
    /// Created fresh for every enumeration result and disposed once the details query has been
    /// handled.
    /// </summary>
    protected CallResult<SteamUGCQueryCompleted_t> m_OnSteamUGCRequestUGCDetailsResultCallResult;
    private UGCQueryHandle_t m_UGCQueryHandle;

    /// <summary>
    /// OnItemCreated writes the new Workshop id into this item before SubmitItem reads it.
    /// </summary>
    private ItemWorkshop _itemToPublish;

    /// <summary>
    /// Set to the new item's community page after a successful creation and opened in the overlay
    /// by OnItemSubmitted, which then resets it.
    /// </summary>
    private string urlToRedirectTo = String.Empty;
    /// <summary>
    /// Invalid whenever no update is running; Update only reports progress while this holds a real
    /// handle.
    /// </summary>
    private UGCUpdateHandle_t currentHandle = UGCUpdateHandle_t.Invalid;
    private bool _needToRedirectUser = false;
    private bool _isPublishingToWorkshop;
    private UpdateProgressBarDelegate UpdateProgressBar;
    private PublishingDoneDelegate publishingDone;
    private PublishingErrorDelegate publishingError;

    /// <summary>
    /// Every enumerated id, installed or not, used to build the details query.
    /// </summary>
    private List<PublishedFileId_t> subscribedItemList;
    private bool _includeOnlyDbMods = false;
    GetItemsFromWorkshop _callbBackGetItems;
    /// <summary>
    /// Shared by the enumeration handler, the details handler and the final callback; each new
    /// enumeration result replaces it.
    /// </summary>
    private List<ItemWorkshop> itemsToReturn;

    #endregion

    /// <summary>
    /// When no instance exists this creates one; AddComponent runs Awake, which stores the new
    /// component in s_instance, so later reads return it.
    /// </summary>
    private static SteamManager Instance
    {
        get
        {
            if (SteamManager.s_instance == null)
            {
                return new GameObject("SteamManager").AddComponent<SteamManager>();
            }
            return SteamManager.s_instance;
        }
    }

    /// <summary>
    /// Reading this can create the manager and start Steam as a side effect through Instance.
    /// </summary>
    public static bool Initialized
    {
        get
        {
            return SteamManager.Instance.m_bInitialized;
        }
    }


    /// <summary>
    /// Forwards Steam warning text to the Unity log; the severity argument is not used.
    /// </summary>
    private static void SteamAPIDebugTextHook(int nSeverity, StringBuilder pchDebugText)
    {
        Debug.LogWarning(pchDebugText);
    }


    private void Awake()
    {
        // A second manager destroys its own GameObject; its OnDestroy then returns early because
        // it is not s_instance, so Steam stays running.
        if (SteamManager.s_instance != null)
        {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        SteamManager.s_instance = this;
        // Reached only if Steam was initialised earlier in this session and that instance is gone.
        if (SteamManager.s_EverInialized)
        {
            throw new Exception("Tried to Initialize the SteamAPI twice in one session!");
        }
        // Keeps the manager across scene loads, since destroying it would call SteamAPI.Shutdown
        // from OnDestroy.
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
        // This check and the DLL check below only log; start-up continues either way.
        if (!Packsize.Test())
        {
            Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", this);
        }
        if (!DllCheck.Test())
        {
            Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", this);
        }
        try
        {
            // True means Steam will relaunch the game through the client, so this process quits
            // instead of initialising.
            if (SteamAPI.RestartAppIfNecessary(new AppId_t(SteamAppId)))
            {
                Application.Quit();
                return;
            }
        }
        catch (DllNotFoundException ex)
        {
            Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + ex, this);
            Application.Quit();
            return;
        }
        // On failure m_bInitialized stays false and neither static flag is set, so every
        // Steam-dependent path in this class returns early.
        m_bInitialized = SteamAPI.Init();
        if (!m_bInitialized)
        {
            Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.", this);
            return;
        }

        // Read by GetUserId to pick the id prefix and decide whether to query Steam for the user.
        Steam_Memoire.IsJeuSteamInitialized = true;
        SteamManager.s_EverInialized = true;
    }
    /// <summary>
    /// Runs after Awake on first enable and again on every re-enable, recreating the three call
    /// results each time.
    /// </summary>
    private void OnEnable()
    {
        if (SteamManager.s_instance == null)
        {
            SteamManager.s_instance = this;
        }
        if (!this.m_bInitialized)
        {
            return;
        }
        if (this.m_SteamAPIWarningMessageHook == null)
        {
            this.m_SteamAPIWarningMessageHook = new Steamworks.SteamAPIWarningMessageHook_t(SteamManager.SteamAPIDebugTextHook);
            SteamClient.SetWarningMessageHook(this.m_SteamAPIWarningMessageHook);
        }
        m_itemCreated = CallResult<CreateItemResult_t>.Create(new CallResult<CreateItemResult_t>.APIDispatchDelegate(this.OnItemCreated));
        m_itemSubmitted = CallResult<SubmitItemUpdateResult_t>.Create(new CallResult<SubmitItemUpdateResult_t>.APIDispatchDelegate(this.OnItemSubmitted));
        RemoteStorageEnumerateUserSubscribedFilesResult = CallResult<RemoteStorageEnumerateUserSubscribedFilesResult_t>.Create(OnRemoteStorageEnumerateUserSubscribedFilesResult);
        // Lets Steam_SVC grant achievements through AddAchievment without referencing this
        // component.
        Steam_SVC.Call_Add_Achievement = new LibSVC.Steam.Steam_SVC.AchievementDelegate(AddAchievment);
    }


    /// <summary>
    /// Only the registered instance clears s_instance and shuts Steam down; duplicates leave both
    /// alone.
    /// </summary>
    private void OnDestroy()
    {
        if (SteamManager.s_instance != this)
        {
            return;
        }
        SteamManager.s_instance = null;
        if (!this.m_bInitialized)
        {
            return;
        }
        SteamAPI.Shutdown();
    }


    private void Update()
    {
        if (!this.m_bInitialized)
        {
            return;
        }

        // Progress is reported before RunCallbacks, so the frame that delivers the submit result
        // still reports the old handle once.
        if (_isPublishingToWorkshop && currentHandle != UGCUpdateHandle_t.Invalid && UpdateProgressBar != null)
        {
            UpdateProgressBar(currentHandle);
        }

        // Dispatches pending call results, so every handler in this class runs on the main thread
        // inside Update.
        SteamAPI.RunCallbacks();
    }


    /// <summary>
    /// Returns an empty string instead of calling Steam when initialisation failed.
    /// </summary>
    public string GetCurrentLanguage()
    {
        if (!this.m_bInitialized)
        {
            return String.Empty;
        }

        return Steamworks.SteamApps.GetCurrentGameLanguage();
    }

    public string GetAvailableGameLanguages()
    {
        if (!this.m_bInitialized)
        {
            return String.Empty;
        }

        return Steamworks.SteamApps.GetAvailableGameLanguages();
    }

    /// <summary>
    /// Returns false when Steam is not initialised; otherwise returns SetAchievement's result.
    /// </summary>
    public bool AddAchievment(string key)
    {
        if (!this.m_bInitialized)
        {
            return false;
        }

        return Steamworks.SteamUserStats.SetAchievement(key);
    }


    public void InitSteam()
    {
        // Repeats OnEnable's hook assignment without the initialisation check.
        Steam_SVC.Call_Add_Achievement = new LibSVC.Steam.Steam_SVC.AchievementDelegate(AddAchievment);
    }


    /// <summary>
    /// Builds a prefixed user id: with Steam initialised it is "STEAM:" + persona name + "-" +
    /// Steam id; without it, "NO_STEAM:" + serial number, with "STEAM_C:" in front when the cracked
    /// flag is set. Any exception is logged and the default "NO_STEAM" is returned, since userId is
    /// only assigned at the end of each branch.
    /// </summary>
    public string GetUserId()
    {
        string userId = "NO_STEAM";
        try
        {
            string debute_userID = string.Empty;

            if (Steam_Memoire.IsJeuSteamCrackedInitialized)
            {
                debute_userID = "STEAM_C:";
            }
            else if (Steam_Memoire.IsJeuSteamInitialized)
            {
                debute_userID = "STEAM:";
            }

            if (!Steam_Memoire.IsJeuSteamInitialized)
            {
                userId = debute_userID + "NO_STEAM:" + Partie_Memoire.SerialNumber;
            }
            else
            {
                userId = debute_userID + SteamFriends.GetPersonaName() + "-" + SteamUser.GetSteamID().ToString();
            }
        }
        catch (Exception Ex)
        {
            Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

        return userId;
    }


    public void PublishToWorkshop(ItemWorkshop itemWorkshop, UpdateProgressBarDelegate updateProgress, PublishingDoneDelegate publishDone, PublishingErrorDelegate error)
    {
        _isPublishingToWorkshop = true;
        _itemToPublish = itemWorkshop;

        this.UpdateProgressBar = updateProgress;
        this.publishingDone = publishDone;
        this.publishingError = error;

        // A zero id means the item does not exist on the Workshop yet, so it is created first and
        // OnItemCreated continues the chain.
        if (itemWorkshop.m_PublishedFileId == 0)
        {
            SteamAPICall_t handle = SteamUGC.CreateItem(new AppId_t(SteamAppId), EWorkshopFileType.k_EWorkshopFileTypeCommunity);
            m_itemCreated.Set(handle, null);
        }
        else
        {
            SubmitItem();
        }
    }


    private void SubmitItem()
    {
        var workshopID = _itemToPublish.m_PublishedFileId;
        var castedWorkshopID = new PublishedFileId_t(workshopID);
        // The update handle is stored in currentHandle so Update can hand it to the progress
        // delegate until submission finishes.
        UGCUpdateHandle_t updateHandle = SteamUGC.StartItemUpdate(new AppId_t(SteamAppId), castedWorkshopID);

        currentHandle = updateHandle;

        SteamUGC.SetItemTitle(updateHandle, _itemToPublish.m_szTitle);
        SteamUGC.SetItemDescription(updateHandle, _itemToPublish.m_szDescription);
        SteamUGC.SetItemVisibility(updateHandle, _itemToPublish.m_eVisibility);
        SteamUGC.SetItemContent(updateHandle, _itemToPublish.m_szContentFolder);
        SteamUGC.SetItemPreview(updateHandle, _itemToPublish.m_szPreviewFile);
        SteamUGC.SetItemTags(updateHandle, _itemToPublish.m_aszTags);

        // The change note is "Edit " plus the UTC time in invariant culture, so it does not vary
        // with the player's locale.
        SteamAPICall_t submitHandle = SteamUGC.SubmitItemUpdate(updateHandle, "Edit " + DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));

        m_itemSubmitted.Set(submitHandle, null);
    }


    public void SubscribeToItem(ulong m_PublishedFileId)
    {
        // The returned API call is not tracked, so no callback here learns whether the
        // subscription succeeded.
        SteamUGC.SubscribeItem(new PublishedFileId_t(m_PublishedFileId));
    }


    private void OnItemCreated(CreateItemResult_t callback, bool ioFailure)
    {
        if (ioFailure)
        {
            // An I/O failure ends the publish at once without reading the result fields.
            GameController.This.Afficher_pop_up(PopupType.Ok, "Error: I/O Failure! :(", Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
            _isPublishingToWorkshop = false;

            if (publishingError != null)
            {
                publishingError();
            }

            return;
        }

        // Only these four results get a popup; any other non-OK result fails silently apart from
        // the error delegate below.
        switch (callback.m_eResult)
        {
            case EResult.k_EResultInsufficientPrivilege:
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("MODDING_UPLOAD_ERROR_PRIVILEGES").Replace("#error", ((int)callback.m_eResult).ToString()), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);

                break;
            case EResult.k_EResultTimeout:
                GameController.This.Afficher_pop_up(PopupType.Ok, "Error: Timeout :S", Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);

                break;
            case EResult.k_EResultNotLoggedOn:
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("MODDING_UPLOAD_ERROR_STEAM").Replace("#error", ((int)callback.m_eResult).ToString()), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);

                break;
            case EResult.k_EResultFileNotFound:
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("MODDING_ERROR_FOLDER"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);

                break;
            default:

                break;
        }

        // This sets the redirect flag, but urlToRedirectTo is only filled on the OK branch below.
        if (callback.m_bUserNeedsToAcceptWorkshopLegalAgreement)
        {
            _needToRedirectUser = true;
        }

        if (callback.m_eResult == Steamworks.EResult.k_EResultOK)
        {
            Debug.LogWarning("Item creation successful! Published Item ID: " + callback.m_nPublishedFileId);

            Debug.Log("Item created: Id: " + callback.m_nPublishedFileId);

            // The id is stored before SubmitItem because SubmitItem reads it to start the item
            // update.
            _itemToPublish.m_PublishedFileId = callback.m_nPublishedFileId.m_PublishedFileId;

            urlToRedirectTo = "steam://url/CommunityFilePage/" + _itemToPublish.m_PublishedFileId;
            _needToRedirectUser = true;

            SubmitItem();
        }
        else
        {
            _isPublishingToWorkshop = false;
            if (publishingError != null)
            {
                publishingError();
            }
        }
    }


    private void OnItemSubmitted(SubmitItemUpdateResult_t callback, bool ioFailure)
    {
        if (ioFailure)
        {
            GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("MODDING_UPLOAD_ERROR"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
            Debug.LogWarning("Error: I/O Failure while submitting! :(");
            _isPublishingToWorkshop = false;

            if (publishingError != null)
            {
                publishingError();
            }

            return;
        }

        // On OK the done delegate gets the item and the progress handle is cleared; any other
        // result shows its raw EResult name and calls the error delegate.
        switch (callback.m_eResult)
        {
            case EResult.k_EResultOK:
                Debug.LogWarning("SUCCESS! Item submitted! :D :D :D");

                if (publishingDone != null)
                {
                    publishingDone(_itemToPublish);
                }
                currentHandle = UGCUpdateHandle_t.Invalid;
                break;
            default:
                GameController.This.Afficher_pop_up(PopupType.Ok, "Error : " + callback.m_eResult, Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
                if (publishingError != null)
                {
                    publishingError();
                }
                break;
        }

        // Opens the Steam overlay on the new item's page, which lets the user accept the Workshop
        // agreement or see the item.
        if (_needToRedirectUser)
        {
            SteamFriends.ActivateGameOverlay(urlToRedirectTo);
        }

        // Publishing state is reset whatever the outcome, ready for the next PublishToWorkshop.
        _isPublishingToWorkshop = false;
        urlToRedirectTo = String.Empty;
        _needToRedirectUser = false;
    }

    #region Recherche

    /// <summary>
    /// Interroger Steam pour récupérer les items suscribés
    /// </summary>
    private void OnRemoteStorageEnumerateUserSubscribedFilesResult(RemoteStorageEnumerateUserSubscribedFilesResult_t pCallback, bool bIOFailure)
    {
        // Both lists are rebuilt on every enumeration, discarding any earlier search results.
        subscribedItemList = new List<PublishedFileId_t>();
        itemsToReturn = new List<ItemWorkshop>();

        for (int u = 0; u < pCallback.m_nTotalResultCount; u++)
        {
            PublishedFileId_t pDetails = pCallback.m_rgPublishedFileId[u];
            subscribedItemList.Add(pDetails);

            ItemWorkshop infosItemSteam = new ItemWorkshop();

            //récupérer les infos de l'item
            ulong punSizeOnDisk = 0;
            uint punTimeStamp = 0;
            // Writes the install folder straight into the item, read with a buffer of 300
            // characters.
            bool isInstalled = SteamUGC.GetItemInstallInfo(pDetails, out punSizeOnDisk, out infosItemSteam.m_szContentFolder, 300, out punTimeStamp);

            if (!isInstalled)
            {
                Debug.LogWarning("Not installed");
                // Ids that are not installed stay in subscribedItemList and are still queried, but
                // with no matching entry in itemsToReturn their details are skipped later.
                continue;
            }

            infosItemSteam.m_PublishedFileId = pDetails.m_PublishedFileId;

            itemsToReturn.Add(infosItemSteam);
        }

        m_OnSteamUGCRequestUGCDetailsResultCallResult = CallResult<SteamUGCQueryCompleted_t>.Create(OnSteamUGCRequestUGCDetailsResult);

        // Create and send the query.
        UGCQueryHandle_t handle = SteamUGC.CreateQueryUGCDetailsRequest(subscribedItemList.ToArray(), Convert.ToUInt32(subscribedItemList.Count));
        // The query covers every enumerated id; its result arrives in
        // OnSteamUGCRequestUGCDetailsResult through RunCallbacks.
        SteamAPICall_t APICall = SteamUGC.SendQueryUGCRequest(handle);

        // Register for the callback of the API call finishing.
        m_OnSteamUGCRequestUGCDetailsResultCallResult.Set(APICall);
    }


    /// <summary>
    /// Reads iNbItems consecutive ItemWorkshop structures from unmanaged memory, stepping by
    /// Marshal.SizeOf; with a size of 100, three items are read at offsets 0, 100 and 200. On an
    /// exception it logs and returns the items read so far.
    /// </summary>
    public static List<ItemWorkshop> GetItemsFromIntPtr(IntPtr items, uint iNbItems)
    {
        List<ItemWorkshop> itemsToReturn = new List<ItemWorkshop>();

        try
        {
            //Quel est la taille d'un élément de type ItemWorkshop (en octets)
            int size = Marshal.SizeOf(typeof(ItemWorkshop));
            IntPtr ptrToLoopOn = items;

            for (int i = 0; i < iNbItems; i++)
            {
                itemsToReturn.Add((ItemWorkshop)Marshal.PtrToStructure(ptrToLoopOn, typeof(ItemWorkshop)));
                ptrToLoopOn = (IntPtr)(ptrToLoopOn.ToInt64() + size);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "SteamManager > " + MethodInfoHelper.GetCurrentMethod());
        }

        return itemsToReturn;
    }


    private void OnSteamUGCRequestUGCDetailsResult(SteamUGCQueryCompleted_t param, bool bIOFailure)
    {
        try
        {
            for (int u = 0; u < param.m_unTotalMatchingResults; u++)
            {
                SteamUGCDetails_t details;
                if (SteamUGC.GetQueryUGCResult(param.m_handle, (uint)u, out details))
                {
                    // Results are matched back to items by published id, because the query returns
                    // them by index, not in list order.
                    int index = itemsToReturn.FindIndex(dte => dte.m_PublishedFileId == details.m_nPublishedFileId.m_PublishedFileId);
                    if (index > -1)
                    {
                        ItemWorkshop item = itemsToReturn[index];
                        item.m_szTitle = details.m_rgchTitle;
                        item.m_szDescription = details.m_rgchDescription;

                        // Only these three visibilities are mapped; any other value leaves the
                        // item's visibility unchanged.
                        switch (details.m_eVisibility)
                        {
                            case ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityFriendsOnly:
                                item.m_eVisibility = ItemWorkshop.EVisibility.TypeVisibilite.FriendsOnly;
                                break;
                            case ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPrivate:
                                item.m_eVisibility = ItemWorkshop.EVisibility.TypeVisibilite.Private;
                                break;
                            case ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic:
                                item.m_eVisibility = ItemWorkshop.EVisibility.TypeVisibilite.Public;
                                break;
                        }

                        // The preview field receives Steam's preview URL, read with a buffer of
                        // 1024 characters.
                        SteamUGC.GetQueryUGCPreviewURL(param.m_handle, (uint)u, out item.m_szPreviewFile, 1024);

                        // Tags arrive as one comma-separated string: "Map,Units" becomes ["Map",
                        // "Units"], and a null or empty string becomes an empty list.
                        item.m_aszTags = details.m_rgchTags != null && details.m_rgchTags.Length > 0 ? details.m_rgchTags.Split(',').ToList() : new List<string>();

                        // The updated item is stored back at its index in itemsToReturn.
                        itemsToReturn[index] = item;
                    }
                }
            }

            // Filtering and sorting only run when a caller callback was supplied.
            if (_callbBackGetItems != null)
            {
                callBackFnItemQueryOnDone();
            }

            // We are done with the call result.
            m_OnSteamUGCRequestUGCDetailsResultCallResult.Dispose();
        }
        catch (Exception Ex)
        {
            Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }


    /// <summary>
    /// Stores the options in fields that the later handlers read, then starts the subscription
    /// enumeration at index 0.
    /// </summary>
    public void RechercherTousLesModsSurSteam(GetItemsFromWorkshop callback, Boolean inclure_uniquement_mods_avec_db = false)
    {
        try
        {
            _includeOnlyDbMods = inclure_uniquement_mods_avec_db;
            _callbBackGetItems = callback;
            SteamAPICall_t APICall = SteamRemoteStorage.EnumerateUserSubscribedFiles(0);
            RemoteStorageEnumerateUserSubscribedFilesResult.Set(APICall);
        }
        catch (Exception Ex)
        {
            Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }


    /// <summary>
    /// Removes items whose install folder holds no Database.db, if requested, then sorts by title
    /// and passes the list to the caller.
    /// </summary>
    private void callBackFnItemQueryOnDone()
    {
        try
        {
            if (_includeOnlyDbMods)
            {
                // Walking backwards keeps RemoveAt from shifting entries not yet visited; with
                // three items, index 2 is checked first, then 1, then 0.
                for (int u = itemsToReturn.Count - 1; u >= 0; u--)
                {
                    string dbPath = Path.Combine(itemsToReturn[u].m_szContentFolder, "Database.db");
                    if (!File.Exists(dbPath))
                    {
                        itemsToReturn.RemoveAt(u);
                    }
                }
            }
            // Ordered by title with the default string comparer; items with equal titles keep
            // their previous order.
            itemsToReturn = itemsToReturn.OrderBy(u => u.m_szTitle).ToList();
            
            if (_callbBackGetItems != null)
            {
                _callbBackGetItems(itemsToReturn);
            }
        }
        catch (Exception Ex)
        {
            Monitoring.Exception(Ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion
}
