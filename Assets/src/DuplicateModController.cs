/*
 * Lets the player copy an existing mod into a new folder under a new name. Init fills the dialog
 * from the source item and proposes the source title plus "_1". button_valider_Click checks the
 * typed name, creates the target folder and copies every file from the source content folder into
 * it while a busy overlay is shown. It then writes the new item's XML, refreshes the page and
 * closes the window. DuplicateDefaultMod is the static entry point: it looks up the default mod,
 * builds this dialog from its prefab and shows it. Init must run before the validate handler,
 * which reads _modToDuplicate.
 */
using LibLOCA;
using LibSVC.Modding;
using LibTRANSVERSE.Helper;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public class DuplicateModController : MonoBehaviour
{

    public ExtendedTextController textBlock1;
    public ExtendedTextController textBlock_new_name;
    public TextboxController textBox_new_name;

    /// <summary>
    /// Busy overlay. It is visible only while the copy runs: Init hides it, and the finally block
    /// after the copy hides it again.
    /// </summary>
    public GameObject LayoutRoot;
    public ExtendedButton button_valider;
    public ExtendedButton button_annuler;

    /// <summary>
    /// Source mod set by Init. Its visibility and content folder are read when the copy is made.
    /// </summary>
    private LibMETIER.Modding.ItemWorkshop _modToDuplicate;

    public void Init(LibMETIER.Modding.ItemWorkshop modToDuplicate)
    {
        this._modToDuplicate = modToDuplicate;

        textBlock1.Text = Localisation.GetStringFromResources("MODDING_DUPLICATE_TITLE");
        textBlock_new_name.Text = Localisation.GetStringFromResources("MODDING_DUPLICATE_NEW_NAME") + Localisation.GetColon();
        // Proposes a name that differs from the source, e.g. a mod titled "League" gives
        // "League_1".
        textBox_new_name.SetText( modToDuplicate.m_szTitle + "_1", string.Empty);

        button_valider.SetText(Localisation.GetStringFromResources("MODDING_DUPLICATE"), true);
        button_annuler.SetText(Localisation.GetStringFromResources("TACTIQUE_ANNULER"), true);
        // The overlay starts hidden so the dialog opens in its idle state.
        LayoutRoot.gameObject.SetActive(false);
    }

    public void button_valider_Click()
    {
        try
        {
            // The invalid-character check comes first. An empty name has no characters, so
            // IndexOfAny returns -1 and the empty-name check below is the one that rejects it.
            int pos = textBox_new_name.Text.IndexOfAny( Path.GetInvalidFileNameChars() );
            if (pos != -1)
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("MODDING_CREATION_ERROR_SPECIAL_CARS"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
                return;
            }

            if (textBox_new_name.Text.Length == 0)
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("MODDING_ERROR_TITLE"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
                return;
            }

            string title = textBox_new_name.Text;
            // The folder name and the new item's title both use the diacritic-free text, so the
            // folder always matches the saved title.
            string titleWithoutAccent = title.RemoveDiacritics();
            string newModFolder = Path.Combine(LibCONSTANTES.Options.Options_CONSTANTES.dossierMesDocuments, "Mods", titleWithoutAccent);

            try
            {
                // An existing folder is refused instead of merged into, so another mod's files are
                // never overwritten.
                if (Directory.Exists(newModFolder))
                {
                    GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("MODDING_DUPLICATE_WRONG_NAME"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
                    return;
                }

                Directory.CreateDirectory(newModFolder);
                // The folder is created and given access rights before any file is copied into it.
                LibTRANSVERSE.Helper.Files.GrantAccess(newModFolder);
            }
            catch (IOException t)
            {
                Monitoring.Exception(t, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("MODDING_CREATION_ERROR_SPECIAL_CARS"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
                return;
            }
            catch (Exception t2)
            {
                Monitoring.Exception(t2, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("MODDING_CREATION_ERROR_SPECIAL_CARS"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
                return;
            }

            // The new item reuses only the source visibility. Its title and folder come from the
            // typed name and the other text fields start empty, so the copy gets its own identity.
            LibMETIER.Modding.ItemWorkshop newItem = new LibMETIER.Modding.ItemWorkshop(_modToDuplicate.m_eVisibility, titleWithoutAccent, string.Empty, newModFolder, string.Empty, new string[] { });
            LayoutRoot.gameObject.SetActive(true);
            using (new WaitCursor())
            {
                CancellationTokenSource source = new CancellationTokenSource();
                CancellationToken token = source.Token;
                // The copy runs on a thread-pool task, but task.Wait below blocks this handler
                // until the copy ends, so the whole click stays synchronous under the wait cursor.
                Task task = Task.Factory.StartNew( () => 
                {
                    LibTRANSVERSE.Helper.Files.CopyFilesFromDirectory(_modToDuplicate.m_szContentFolder, newItem.m_szContentFolder, true);
                }, token, TaskCreationOptions.None, TaskScheduler.Default );

                try
                {
                    // SaveToXML runs only after Wait returns without error, so no XML is written
                    // for a half-finished copy. A failure inside the task surfaces here as an
                    // AggregateException.
                    task.Wait();
                    newItem.SaveToXML();
                }
                catch (AggregateException t3)
                {
                    Monitoring.Exception(t3, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                    GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("MODDING_DUPLICATE_ERROR"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
                }
                finally
                {
                    // Runs whether the copy succeeded or failed, so the overlay never stays on
                    // screen.
                    source.Dispose();
                    LayoutRoot.gameObject.SetActive(false);
                }

                // The page is refreshed and the window closed even after a copy error, so whatever
                // was created on disk shows up in the list.
                GameController.This.RefreshPageDisplayed();
            }
            GameController.This.RemoveWindowOver(gameObject);
            GameController.This.HideBackgroundPopup(true);
        }
        catch (Exception t4)
        {
            Monitoring.Exception(t4, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void button_annuler_Click()
    {
        GameController.This.RemoveWindowOver(gameObject);
        GameController.This.HideBackgroundPopup(true);
    }

    /// <summary>
    /// Static handler with the same signature as the hyperlink callbacks. Its three parameters are
    /// not used; it always duplicates the mod returned by RechercherLeModParDefaut.
    /// </summary>
    public static void DuplicateDefaultMod( RectTransform transform, System.Object controller, System.Object tag )
    {
        try
        {
            LibMETIER.Modding.ItemWorkshop itemInfos = Modding_SVC.RechercherLeModParDefaut();
            GameObject goFenetre = (GameObject) GameObject.Instantiate( GameController.This.Prefabs.DuplicateMod );
            DuplicateModController controller2 = goFenetre.GetComponent<DuplicateModController>();
            // Init runs before AddWindowOver, so the window is already filled in when it is shown.
            controller2.Init( itemInfos );
            GameController.This.AddWindowOver( goFenetre, controller2, false, true, false );
        }
        catch (Exception t)
        {
            Monitoring.Exception(t, "Duplicate_Mod_UC > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
}
