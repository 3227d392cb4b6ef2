// Stand-in for the file picker dialog: it keeps the request, and the player answers it with "send <object> Submit <path>" or "send <object> Cancel".
using UnityEngine;

namespace SimpleFileBrowser
{
    public class FileBrowser : MonoBehaviour
    {
        public delegate void OnSuccess(string path);
        public delegate void OnCancel();
        OnSuccess success; OnCancel cancel;

        public static bool ShowLoadDialog(FileBrowser instance, OnSuccess onSuccess, OnCancel onCancel, bool folderMode, string initialPath, string[] filters, string title, string loadButtonText)
        {
            instance.success = onSuccess; instance.cancel = onCancel;
            instance.gameObject.SetActive(true);
            return true;
        }
        public void Submit(string path) { gameObject.SetActive(false); success?.Invoke(path); }
        public void Cancel() { gameObject.SetActive(false); cancel?.Invoke(); }
    }
}
