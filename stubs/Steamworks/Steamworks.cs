// Stand-in for Steamworks.NET: Steam is not running here. SteamAPI.Init() is false, and like the real wrapper
// every other interface call throws because the API is not initialised; nothing is owned, unlocked or subscribed.
using System;
using System.Collections.Generic;
using System.Text;

namespace Steamworks
{
    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

    static class NotRunning { internal static T Fail<T>() => throw new InvalidOperationException("Steamworks is not initialized."); }

    public static class SteamAPI
    {
        public static bool Init() => false;
        /// <summary>
        /// Fixed false, so the caller goes on running; the real call returns true when the game was
        /// not started through Steam and should quit so that Steam can relaunch it.
        /// </summary>
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID) => false;
        public static void RunCallbacks() { }
        public static void Shutdown() { }
    }
    public static class Packsize { public static bool Test() => true; }
    public static class DllCheck { public static bool Test() => true; }
    public static class Constants { public const int k_cchPublishedDocumentDescriptionMax = 8000; }

    public static class SteamClient { public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction) => NotRunning.Fail<bool>(); }
    public static class SteamApps
    {
        public static string GetCurrentGameLanguage() => NotRunning.Fail<string>();
        public static string GetAvailableGameLanguages() => NotRunning.Fail<string>();
    }
    public static class SteamUserStats { public static bool SetAchievement(string pchName) => NotRunning.Fail<bool>(); }
    public static class SteamFriends
    {
        public static string GetPersonaName() => NotRunning.Fail<string>();
        public static void ActivateGameOverlay(string pchDialog) => NotRunning.Fail<bool>();
    }
    public static class SteamUser { public static CSteamID GetSteamID() => NotRunning.Fail<CSteamID>(); }
    public static class SteamRemoteStorage { public static SteamAPICall_t EnumerateUserSubscribedFiles(uint unStartIndex) => NotRunning.Fail<SteamAPICall_t>(); }
    public static class SteamUGC
    {
        public static SteamAPICall_t CreateItem(AppId_t nConsumerAppId, EWorkshopFileType eFileType) => NotRunning.Fail<SteamAPICall_t>();
        public static UGCUpdateHandle_t StartItemUpdate(AppId_t nConsumerAppId, PublishedFileId_t nPublishedFileID) => NotRunning.Fail<UGCUpdateHandle_t>();
        public static bool SetItemTitle(UGCUpdateHandle_t handle, string pchTitle) => NotRunning.Fail<bool>();
        public static bool SetItemDescription(UGCUpdateHandle_t handle, string pchDescription) => NotRunning.Fail<bool>();
        /// <summary>
        /// Takes any Enum here; the real method takes only ERemoteStoragePublishedFileVisibility.
        /// </summary>
        public static bool SetItemVisibility(UGCUpdateHandle_t handle, Enum eVisibility) => NotRunning.Fail<bool>();
        public static bool SetItemContent(UGCUpdateHandle_t handle, string pszContentFolder) => NotRunning.Fail<bool>();
        public static bool SetItemPreview(UGCUpdateHandle_t handle, string pszPreviewFile) => NotRunning.Fail<bool>();
        public static bool SetItemTags(UGCUpdateHandle_t updateHandle, IList<string> pTags) => NotRunning.Fail<bool>();
        public static SteamAPICall_t SubmitItemUpdate(UGCUpdateHandle_t handle, string pchChangeNote) => NotRunning.Fail<SteamAPICall_t>();
        public static EItemUpdateStatus GetItemUpdateProgress(UGCUpdateHandle_t handle, out ulong punBytesProcessed, out ulong punBytesTotal) { punBytesProcessed = punBytesTotal = 0; return NotRunning.Fail<EItemUpdateStatus>(); }
        public static bool GetItemInstallInfo(PublishedFileId_t nPublishedFileID, out ulong punSizeOnDisk, out string pchFolder, uint cchFolderSize, out uint punTimeStamp) { punSizeOnDisk = 0; pchFolder = null; punTimeStamp = 0; return NotRunning.Fail<bool>(); }
        public static UGCQueryHandle_t CreateQueryUGCDetailsRequest(PublishedFileId_t[] pvecPublishedFileID, uint unNumPublishedFileIDs) => NotRunning.Fail<UGCQueryHandle_t>();
        public static SteamAPICall_t SendQueryUGCRequest(UGCQueryHandle_t handle) => NotRunning.Fail<SteamAPICall_t>();
        public static bool GetQueryUGCResult(UGCQueryHandle_t handle, uint index, out SteamUGCDetails_t pDetails) { pDetails = default(SteamUGCDetails_t); return NotRunning.Fail<bool>(); }
        public static bool GetQueryUGCPreviewURL(UGCQueryHandle_t handle, uint index, out string pchURL, uint cchURLSize) { pchURL = null; return NotRunning.Fail<bool>(); }
        public static SteamAPICall_t SubscribeItem(PublishedFileId_t nPublishedFileID) => NotRunning.Fail<SteamAPICall_t>();
    }

    // Call results never arrive: nothing runs the callbacks of a Steam that is not there.
    public sealed class CallResult<T> : IDisposable
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);
        APIDispatchDelegate func;
        public static CallResult<T> Create(APIDispatchDelegate func = null) => new CallResult<T> { func = func };
        /// <summary>
        /// Only the handler is kept; the real Set also registers the call handle with the
        /// dispatcher so that RunCallbacks delivers the result.
        /// </summary>
        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null) { if (func != null) this.func = func; }
        public void Dispose() { }
    }

    /// <summary>
    /// The id is dropped; the real struct keeps it in m_AppId.
    /// </summary>
    public struct AppId_t { public AppId_t(uint value) { } }
    public struct PublishedFileId_t { public ulong m_PublishedFileId; public PublishedFileId_t(ulong value) { m_PublishedFileId = value; } }
    /// <summary>
    /// No fields, so every value equals every other, as with the two structs below; the real ones
    /// each wrap a ulong.
    /// </summary>
    public struct SteamAPICall_t { }
    public struct UGCQueryHandle_t { }
    public struct CSteamID { }
    public struct UGCUpdateHandle_t : IEquatable<UGCUpdateHandle_t>
    {
        public static readonly UGCUpdateHandle_t Invalid = new UGCUpdateHandle_t { m_UGCUpdateHandle = 0xffffffffffffffff };
        public ulong m_UGCUpdateHandle;
        public static bool operator ==(UGCUpdateHandle_t x, UGCUpdateHandle_t y) => x.m_UGCUpdateHandle == y.m_UGCUpdateHandle;
        public static bool operator !=(UGCUpdateHandle_t x, UGCUpdateHandle_t y) => !(x == y);
        public bool Equals(UGCUpdateHandle_t other) => this == other;
        public override bool Equals(object o) => o is UGCUpdateHandle_t h && this == h;
        public override int GetHashCode() => m_UGCUpdateHandle.GetHashCode();
    }

    public enum EResult { k_EResultOK = 1, k_EResultFileNotFound = 9, k_EResultInsufficientPrivilege = 15, k_EResultTimeout = 16, k_EResultNotLoggedOn = 21 }
    public enum EItemUpdateStatus { k_EItemUpdateStatusInvalid, k_EItemUpdateStatusPreparingConfig, k_EItemUpdateStatusPreparingContent, k_EItemUpdateStatusUploadingContent, k_EItemUpdateStatusUploadingPreviewFile, k_EItemUpdateStatusCommittingChanges }
    public enum ERemoteStoragePublishedFileVisibility { k_ERemoteStoragePublishedFileVisibilityPublic, k_ERemoteStoragePublishedFileVisibilityFriendsOnly, k_ERemoteStoragePublishedFileVisibilityPrivate }
    public enum EWorkshopFileType { k_EWorkshopFileTypeCommunity = 0 }

    public struct CreateItemResult_t { public EResult m_eResult; public PublishedFileId_t m_nPublishedFileId; public bool m_bUserNeedsToAcceptWorkshopLegalAgreement; }
    public struct SubmitItemUpdateResult_t { public EResult m_eResult; }
    public struct SteamUGCQueryCompleted_t { public UGCQueryHandle_t m_handle; public EResult m_eResult; public uint m_unNumResultsReturned, m_unTotalMatchingResults; }
    public struct SteamUGCRequestUGCDetailsResult_t { }
    public struct RemoteStorageEnumerateUserSubscribedFilesResult_t { public EResult m_eResult; public int m_nResultsReturned, m_nTotalResultCount; public PublishedFileId_t[] m_rgPublishedFileId; }
    public struct SteamUGCDetails_t
    {
        public PublishedFileId_t m_nPublishedFileId;
        public string m_rgchTitle, m_rgchDescription, m_rgchTags;
        public ERemoteStoragePublishedFileVisibility m_eVisibility;
    }
}
