/*
 * Edits a mod's title, description, preview image and visibility, then publishes it to the Steam
 * Workshop. Init stores the item and the owning ModdingController, and Remplir fills the labels,
 * input limits, terms hyperlink and fields from the item, plus a summary of the content folder. On
 * validate, the form is checked, the content folder may be renamed without diacritics, the edits
 * are written back into the item and PublishToWorkshop starts with three callbacks. Progress
 * updates the bar and status text, done subscribes, saves the XML, refreshes the parent list and
 * closes the window, and error restores the controls. Both buttons stay disabled from the start of
 * the upload until one of those callbacks runs.
 */
using LibLOCA;
using LibMETIER.Modding;
using LibSVC.Modding;
using LibTRANSVERSE.Helper;
using Steamworks;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using SimpleFileBrowser;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Implements IPageBPM. Only Remplir does real work; the other interface members return fixed
/// answers or do nothing.
/// </summary>
public class EditModController : MonoBehaviour, LibMETIER.IHM.IPageBPM
{
    public ExtendedTextController textBlock_titre;
    public TextboxController textBox_name;
    public TextboxController textbox_description;
    public ExtendedTextController textblock_field_name;
    public ExtendedTextController textblock_field_description;
    public ExtendedTextController textblock_field_preview;
    public ExtendedTextController textblock_field_visibility;
    public ExtendedTextController textblock_field_content;
    public ExtendedTextController statusText;

    public ExtendedButton helpPreview;
    public ExtendedButton browsePreview;
    public ExtendedTextController textblock_field_preview_limits;

    public ExtendedCheckbox radioVisibilityPrivate;
    public ExtendedCheckbox radioVisibilityFriends;
    public ExtendedCheckbox radioVisibilityPublic;

    public ExtendedButton button_cancel;
    public ExtendedButton button_validate;
    public ExtendedTextController textblock_accept_conditions;
    public ExtendedTextController textblock_mod_content;
    public ExtendedImageController imagePreview;

    /// <summary>
    /// Hidden until the first progress callback and hidden again when the upload finishes or fails.
    /// </summary>
    public ProgressBarController progressBar;

    /// <summary>
    /// _item must be set before Remplir, which reads it for every field, the preview and the
    /// content summary.
    /// </summary>
    public void Init(LibMETIER.Modding.ItemWorkshop item, ModdingController parent)
    {
        this._item = item;
        this._parent = parent;
        progressBar.gameObject.SetActive(false);
        Remplir();
    }

    public void button_cancel_Click()
    {
        GameController.This.RemoveWindowOver(gameObject);
        GameController.This.HideBackgroundPopup(true);
    }

    public void button_validate_Click()
    {
        try
        {
            // Validation stops at the first failure and shows one popup per case: the empty title
            // is checked before the content folder.
            if (textBox_name.Text.Length == 0)
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("MODDING_ERROR_TITLE"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
                return;
            }

            // Counts files in every subfolder, so a mod whose files sit only in subfolders still
            // passes. If the folder does not exist, GetFiles throws and the outer catch only logs
            // the error, with no popup.
            string[] pathAllFiles = Directory.GetFiles(_item.m_szContentFolder, "*.*", SearchOption.AllDirectories);
            if (pathAllFiles.Length == 0)
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("MODDING_ERROR_CONTENT"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
                return;
            }

            string originalDirectoryName = Path.GetFileName(_item.m_szContentFolder);
            string directoryName = originalDirectoryName.RemoveDiacritics();
            // The folder is renamed only when removing diacritics changes more than letter case.
            // For example "Équipe" becomes "equipe" vs "équipe" in lowercase, so it is moved to
            // "Equipe", while "Team" compares equal to itself and is left alone.
            if (originalDirectoryName.ToLowerInvariant() != directoryName.ToLowerInvariant())
            {
                string directoryPath = Path.GetDirectoryName(_item.m_szContentFolder);
                string newDirectoryPath = string.Concat(directoryPath, "/", directoryName);
                try
                {
                    // If the target folder already exists, nothing is moved and _item keeps its
                    // old path. A failed move is only logged, and publishing goes on with the
                    // original folder.
                    if (!Directory.Exists(newDirectoryPath))
                    {
                        Directory.Move(_item.m_szContentFolder, newDirectoryPath);
                        _item.m_szContentFolder = newDirectoryPath;
                    }
                }
                catch (IOException ex)
                {
                    Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                }
                catch (Exception ex)
                {
                    Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                }
            }

            // Title and description are published without diacritics, matching the folder naming
            // above.
            _item.m_szTitle = textBox_name.Text.RemoveDiacritics();
            _item.m_szDescription = textbox_description.Text.RemoveDiacritics();

            // The checks run friends, private, public, and the first checked box wins. If none is
            // checked, the item keeps the visibility it already had.
            if (radioVisibilityFriends.IsChecked)
                _item.m_eVisibility = ItemWorkshop.EVisibility.TypeVisibilite.eVI_FriendsOnly;
            else if (radioVisibilityPrivate.IsChecked)
                _item.m_eVisibility = ItemWorkshop.EVisibility.TypeVisibilite.eVI_Private;
            else if (radioVisibilityPublic.IsChecked)
                _item.m_eVisibility = ItemWorkshop.EVisibility.TypeVisibilite.eVI_Public;

            // Both buttons are disabled before the upload starts. Only the done or error callbacks
            // turn them back on, which stops a second publish or a close while the upload is
            // running.
            button_validate.interactable = false;
            button_cancel.interactable = false;
            // Passed by ref, so the call can update _item before UploadItem hands it to
            // PublishToWorkshop.
            Modding_SVC.DeterminerLesTagsDuMod(ref _item);
            UploadItem();
        }
        catch (Exception t)
        {
            Monitoring.Exception(t, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void UploadItem()
    {
        try
        {
            // The three callbacks drive the rest of the upload: progress feeds the bar, done
            // finishes and closes the window, and error restores the controls.
            GameController.This.Steam.PublishToWorkshop(_item, callBackFnItemSubmitOnProgress, callBackFnItemSubmitOnDone, callBackError);
        }
        catch (Exception t)
        {
            Monitoring.Exception(t, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Puts the form back into its idle state so the user can retry or cancel. It shows no message
    /// of its own.
    /// </summary>
    private void callBackError()
    {
        button_validate.interactable = true;
        button_cancel.interactable = true;
        progressBar.gameObject.SetActive(false);
        statusText.gameObject.SetActive(false);
    }
    /// <summary>
    /// Builds the error popup from a generic upload message plus a detail chosen by error code.
    /// Codes 3, 19, 21 and 35 share one text, and any code not listed gets the "later" text. The
    /// numeric code replaces "#error" wherever the chosen text contains it.
    /// </summary>
    public void callBackErrorsItems(ref ItemWorkshop item, uint error, ulong userdata = 0)
    {
        try
        {
            string message = Localisation.GetStringFromResources("MODDING_UPLOAD_ERROR");
            switch (error)
            {
                case 3U:
                case 19U:
                case 21U:
                case 35U:
                    message = message + " " + Localisation.GetStringFromResources("MODDING_UPLOAD_ERROR_STEAM").Replace("#error", error.ToString());
                    break;
                case 9U:
                    message += " " + Localisation.GetStringFromResources("MODDING_ERROR_FOLDER");
                    break;
                case 24U:
                    message = message + " " + Localisation.GetStringFromResources("MODDING_UPLOAD_ERROR_PRIVILEGES").Replace("#error", error.ToString());
                    break;
                default:
                    message += " " + Localisation.GetStringFromResources("MODDING_UPLOAD_LATER").Replace("#error", error.ToString());
                    break;
            }

            button_validate.interactable = true;
            button_cancel.interactable = true;
            // The buttons are re-enabled before the popup appears so the form stays usable once it
            // is dismissed.
            GameController.This.Afficher_pop_up(PopupType.Ok, message, Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
        }
        catch (Exception t)
        {
            Monitoring.Exception(t, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    public void callBackFnItemSubmitOnProgress(UGCUpdateHandle_t handle)
    {
        try
        {
            ulong progress, total;
            // Reads the current phase and the byte counts for this update handle. The bar takes
            // the raw counts as value and maximum, e.g. 300 of 1200 shows a quarter full.
            EItemUpdateStatus status = SteamUGC.GetItemUpdateProgress(handle, out progress, out total);
            progressBar.gameObject.SetActive(true);
            progressBar.Value = (float)progress;
            progressBar.Maximum = (float)total;

            switch (status)
            {
                case EItemUpdateStatus.k_EItemUpdateStatusCommittingChanges:
                    statusText.Text = "Committing changes...";
                    statusText.gameObject.SetActive(true);
                    break;
                case EItemUpdateStatus.k_EItemUpdateStatusInvalid:
                    statusText.Text = "Item invalid ... :(";
                    statusText.gameObject.SetActive(true);
                    break;
                case EItemUpdateStatus.k_EItemUpdateStatusUploadingPreviewFile:
                    statusText.Text = "Uploading preview image...";
                    statusText.gameObject.SetActive(true);
                    break;
                case EItemUpdateStatus.k_EItemUpdateStatusUploadingContent:
                    statusText.Text = "Uploading content...";
                    statusText.gameObject.SetActive(true);
                    break;
                case EItemUpdateStatus.k_EItemUpdateStatusPreparingConfig:
                    statusText.Text = "Preparing configuration...";
                    statusText.gameObject.SetActive(true);
                    break;
                case EItemUpdateStatus.k_EItemUpdateStatusPreparingContent:
                    statusText.Text = "Preparing content...";
                    statusText.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }

            // The status line is shown on every progress call, including phases not listed in the
            // switch, which keep the previous text.
            statusText.gameObject.SetActive(true);
        }
        catch (Exception t)
        {
            Monitoring.Exception(t, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// The order matters: the item is subscribed and saved to XML with the id from the finished
    /// upload, and only then is the parent list refreshed, so the refresh reads the saved state.
    /// </summary>
    public void callBackFnItemSubmitOnDone(ItemWorkshop item)
    {
        try
        {
            GameController.This.Steam.SubscribeToItem(item.m_PublishedFileId);
            item.SaveToXML();

            _parent.RafraichirModdingLocal();

            button_validate.interactable = true;
            button_cancel.interactable = true;
            progressBar.gameObject.SetActive(false);
            statusText.gameObject.SetActive(false);

            // The window closes only on success; on failure it stays open with the entered values
            // intact.
            GameController.This.RemoveWindowOver(gameObject);
            GameController.This.HideBackgroundPopup(true);
        }
        catch (Exception t)
        {
            Monitoring.Exception(t, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public static void callBackSuscribeItem(ref ItemWorkshop item, ulong userdata)
    {
        Console.WriteLine("callBackSuscribeItem ");
    }

    /// <summary>
    /// The page never asks to be hidden.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    /// <summary>
    /// Returns a new state with nothing filled in, so there is nothing to restore; RemplirBack
    /// below ignores it as well.
    /// </summary>
    public LibMETIER.IHM.StateUserControl GetState()
    {
        return new LibMETIER.IHM.StateUserControl();
    }

    /// <summary>
    /// Called once from Init. It sets the texts first and then the values, so the radio boxes and
    /// fields end up showing the item's current data.
    /// </summary>
    public void Remplir()
    {
        try
        {
            //Les libellés
            textblock_field_name.Text = Localisation.GetStringFromResources("MODDING_FIELD_NAME") + Localisation.GetColon();
            textblock_field_description.Text = Localisation.GetStringFromResources("MODDING_FIELD_DESCRIPTION") + Localisation.GetColon();

            textblock_field_preview.Text = Localisation.GetStringFromResources("MODDING_FIELD_PREVIEW") + Localisation.GetColon();
            textblock_field_visibility.Text = Localisation.GetStringFromResources("MODDING_FIELD_VISIBILITY") + Localisation.GetColon();
            textblock_field_content.Text = Localisation.GetStringFromResources("MODDING_NEW_MOD_CONTENT") + Localisation.GetColon();

            helpPreview.Tooltip = Localisation.GetStringFromResources("MODDING_FIELD_PREVIEW_EXPLANATION");
			browsePreview.SetText( Localisation.GetStringFromResources("MODDING_PREVIEW_BROWSE") + " ...", true );
            textblock_field_preview_limits.Text = Localisation.GetStringFromResources("MODDING_FIELD_PREVIEW_LIMITS") + ", " + Localisation.GetStringFromResources("MODDING_FIELD_PREVIEW_LIMITS_1");
            radioVisibilityPrivate.Text = Localisation.GetStringFromResources("MODDING_FIELD_VISIBILITY_PRIVATE");
            radioVisibilityFriends.Text = Localisation.GetStringFromResources("MODDING_FIELD_VISIBILITY_FRIENDS");
            radioVisibilityPublic.Text = Localisation.GetStringFromResources("MODDING_FIELD_VISIBILITY_PUBLIC");

            button_cancel.SetText( Localisation.GetStringFromResources("NEWSYS_ANNULER"), true );
            button_validate.SetText(Localisation.GetStringFromResources("MODDING_PUBLISH_BUTTON"), true);

            //Les longeurs max
            textBox_name.textbox.characterLimit = 128;
            // The description limit uses the Steamworks maximum for published item descriptions,
            // so the text can't exceed what the upload accepts.
            textbox_description.textbox.characterLimit = Steamworks.Constants.k_cchPublishedDocumentDescriptionMax;

            //Eviter les lock visu
            progressBar.gameObject.SetActive(false);
            // Hides the upload widgets in case the window is filled again after an earlier upload
            // left them visible.
            statusText.gameObject.SetActive(false);

			// Normalises the spellings of the link tag in the translated terms and splits on them.
			// For example "Accept <LINK>terms</LINK> now" gives ["Accept ", "terms", " now"].
			string[] lienLegal = LibLOCA.Localisation.GetStringFromResources("MODDING_WORKSHOP_TERMS").Replace("<LINK>", "<link>").Replace("</LINK>", "</link>").Replace("< LINK>", "<link>").Replace("</ LINK>", "</link>").Split(new string[] { "<link>", "</link>" }, StringSplitOptions.None);
            string acceptCondition = string.Empty;

            // With a tag present, piece 0 is the text before the link. Without one, the array has
            // one element, nothing goes before the "#link" marker, and the whole string becomes
            // the link text.
            if( lienLegal.Length > 1 )
            {
                acceptCondition += lienLegal[0];
            }

            // The "#link" marker is what GetXamlHyperlink replaces with the clickable text of the
            // AffichageDesHyperlinks entry.
            acceptCondition += " #link";
            List<AffichageDesHyperlinks> lienDesHyperlinks = new List<AffichageDesHyperlinks>();
			lienDesHyperlinks.Add(new AffichageDesHyperlinks("#link", lienLegal.Length > 1 ? lienLegal[1] : lienLegal[0], AgreementClick, null, 0, true, true));

            // Pieces from index 2 on follow the link. In the example above, the final text is
            // "Accept  #link now", with "#link" shown as "terms".
            for( int i = 2; i < lienLegal.Length; i++ )
            {
                acceptCondition += lienLegal[i];
            }

            textblock_accept_conditions.GetXamlHyperlink( acceptCondition, lienDesHyperlinks );

            //Remplir les données de l'item
            textBox_name.textbox.text = _item.m_szTitle;
            textbox_description.textbox.text = _item.m_szDescription;
            textBox_name.textbox.text = _item.m_szTitle;
            // Only the box matching the stored visibility is checked. Any other value leaves all
            // three unchecked, and then validation keeps the stored value.
            switch (_item.m_eVisibility)
            {
                case ItemWorkshop.EVisibility.TypeVisibilite.eVI_Private:
                    radioVisibilityPrivate.IsChecked = true;
                    break;
                case ItemWorkshop.EVisibility.TypeVisibilite.eVI_FriendsOnly:
                    radioVisibilityFriends.IsChecked = true;
                    break;
                case ItemWorkshop.EVisibility.TypeVisibilite.eVI_Public:
                    radioVisibilityPublic.IsChecked = true;
                    break;
                default:
                    break;
            }

            RefreshPreviewImage();

            // A published id of 0 means the item has not been uploaded yet, so the window shows
            // the "new mod" title instead of the "edit" title.
            if (_item.m_PublishedFileId == 0)
            {
                textBlock_titre.Text = Localisation.GetStringFromResources("MODDING_NEW_MOD_TITLE");
            }
            else
            {
                textBlock_titre.Text = Localisation.GetStringFromResources("MODDING_EDIT_MOD_TITLE");
            }

            RefreshModContent();
        }
        catch (Exception t)
        {
            Monitoring.Exception(t, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Opens the workshop legal agreement in the system's default handler. Any failure to start it
    /// is only logged.
    /// </summary>
    private void AgreementClick( RectTransform transform, System.Object controller, System.Object tag )
    {
        try
        {
            Process.Start( "http://steamcommunity.com/sharedfiles/workshoplegalagreement" );
        }
        catch( Exception t )
        {
            Monitoring.Exception(t, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Builds an HTML-like summary: a line for the database file, then one line each for player
    /// faces, coach faces, team logos, league logos and flags. A category gets a line only when it
    /// has at least one file.
    /// </summary>
    private void RefreshModContent()
    {
        try
        {
            string content = string.Empty;
            string[] pathAllFiles = Directory.GetFiles(_item.m_szContentFolder, "*.*", SearchOption.AllDirectories);
            if (pathAllFiles.Length == 0)
            {
                content += Localisation.GetStringFromResources("MODDING_CONTENT_EMPTY");
            }
            else
            {
                string[] pathFiles = Directory.GetFiles(_item.m_szContentFolder, "*.*", SearchOption.TopDirectoryOnly);
                for (int i = 0; i < pathAllFiles.Length; i++)
                {
                    // The paths are normalised to forward slashes so the StartsWith prefix tests
                    // below match whatever separator the system returns.
                    pathAllFiles[i] = pathAllFiles[i].Replace("\\", "/");
                }

                // Only the top level of the content folder is searched, and the match is on the
                // exact file name.
                int nbDatabases = pathFiles.Where( (u) => Path.GetFileName(u) == "Database.pbmsave" ).Count();
                if( nbDatabases == 0 )
                {
                    content += Localisation.GetStringFromResources("MODDING_CONTENT_DATABASE_0");
                }
                else
                {
                    if( nbDatabases == 1 )
                    {
                        content += Localisation.GetStringFromResources("MODDING_CONTENT_DATABASE_SINGULAR");
                    }
                    else
                    {
                        content += Localisation.GetStringFromResources("MODDING_CONTENT_DATABASE_X").Replace( "#nb", nbDatabases.ToString() );
                    }
                }

                content += "<BR>";

                string pathFaces = Path.Combine(_item.m_szContentFolder, "player_faces").Replace("\\", "/");
                // Counts the files anywhere under the folder by path prefix. For a content folder
                // "D:\Mods\X", the prefix is "D:/Mods/X/player_faces", and a file
                // "D:\Mods\X\player_faces\a.png" becomes "D:/Mods/X/player_faces/a.png", which
                // matches.
                int nbPlayerFaces = pathAllFiles.Where((u) => u.StartsWith(pathFaces)).Count();
                if (nbPlayerFaces == 1)
                {
                    content += Localisation.GetStringFromResources("MODDING_CONTENT_PLAYER_FACES_SINGULAR");
                }
                else if (nbPlayerFaces > 1)
                {
                    content += Localisation.GetStringFromResources("MODDING_CONTENT_PLAYER_FACES_PLURAL").Replace( "#nb", nbPlayerFaces.ToString() );
                }

                // The line break is added only after a line was written, so there are no empty
                // lines for missing categories. The same pattern repeats for each category below.
                if (nbPlayerFaces > 0)
                {
                    content += "<BR>";
                }

                string pathFacesCoach = Path.Combine(_item.m_szContentFolder, "coach_faces").Replace("\\", "/");
                int nbCoachFaces = pathAllFiles.Where((u) => u.StartsWith(pathFacesCoach)).Count();
                if (nbCoachFaces == 1)
                {
                    content += Localisation.GetStringFromResources("MODDING_CONTENT_COACH_FACES_SINGULAR");
                }
                else if (nbCoachFaces > 1)
                {
                    content += Localisation.GetStringFromResources("MODDING_CONTENT_COACH_FACES_PLURAL").Replace( "#nb", nbCoachFaces.ToString() );
                }

                if (nbCoachFaces > 0)
                {
                    content += "<BR>";
                }

                string pathTeamLogos = Path.Combine(_item.m_szContentFolder, "team_logos").Replace("\\", "/");
                int nbTeamLogos = pathAllFiles.Where((u) => u.StartsWith(pathTeamLogos)).Count();
                if (nbTeamLogos == 1)
                {
                    content += Localisation.GetStringFromResources("MODDING_CONTENT_TEAM_LOGOS_SINGULAR");
                }
                else if (nbTeamLogos > 1)
                {
                    content += Localisation.GetStringFromResources("MODDING_CONTENT_TEAM_LOGOS_PLURAL").Replace( "#nb", nbTeamLogos.ToString() );
                }

                if( nbTeamLogos > 0 )
                {
                    content += "<BR>";
                }

                string pathLeagueLogos = Path.Combine(_item.m_szContentFolder, "league_logos").Replace("\\", "/");
                int nbLeagueLogos = pathAllFiles.Where((u) => u.StartsWith(pathLeagueLogos)).Count();
                if (nbLeagueLogos == 1)
                {
                    content += Localisation.GetStringFromResources("MODDING_CONTENT_LEAGUE_LOGOS_SINGULAR");
                }
                else if (nbLeagueLogos > 1)
                {
                    content += Localisation.GetStringFromResources("MODDING_CONTENT_LEAGUE_LOGOS_PLURAL").Replace( "#nb", nbLeagueLogos.ToString() );
                }

                if (nbLeagueLogos > 0)
                {
                    content += "<BR>";
                }

                string pathFlags = Path.Combine(_item.m_szContentFolder, "flags").Replace("\\", "/");
                int nbFlags = pathAllFiles.Where((u) => u.StartsWith(pathFlags)).Count();
                if (nbFlags == 1)
                {
                    content += Localisation.GetStringFromResources("MODDING_CONTENT_FLAGS_SINGULAR");
                }
                else if (nbFlags > 1)
                {
                    content += Localisation.GetStringFromResources("MODDING_CONTENT_FLAGS_PLURAL").Replace("#nb", nbFlags.ToString());
                }

                if (nbFlags > 0)
                {
                    content += "<BR>";
                }
            }

            // Passing null means the summary has no hyperlinks; GetXamlHyperlink only formats the
            // "<BR>" breaks.
            textblock_mod_content.GetXamlHyperlink( content, null );
        }
        catch (Exception t)
        {
            Monitoring.Exception(t, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RefreshPreviewImage()
    {
        try
        {
            // The preview is shown only when a path is stored and the file exists. If the path is
            // null, the Length check throws, and the catch hides the image.
            if (_item.m_szPreviewFile.Length > 0 && File.Exists(_item.m_szPreviewFile))
            {
                imagePreview.SetPath(_item.m_szPreviewFile);
                imagePreview.gameObject.SetActive(true);
            }
            else
            {
                imagePreview.gameObject.SetActive(false);
            }
        }
        catch (Exception t)
        {
            Monitoring.Exception(t, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            imagePreview.gameObject.SetActive(false);
        }
    }

    public void RemplirBack(LibMETIER.IHM.StateUserControl state)
    {
    }

	public void browsePreview_Click()
	{
		try
		{
            // The background popup is hidden while the file browser is open.
            GameController.This.HideBackgroundPopup(false);
            fileBrowser = ((GameObject) GameObject.Instantiate(GameController.This.Prefabs.FileBrowser)).GetComponent<FileBrowser>();
            // The dialog opens in the mod's content folder, and a chosen file goes to
            // onSelectFile. The fourth argument is false.
            FileBrowser.ShowLoadDialog(fileBrowser, onSelectFile, onCancelBrowser, false, _item.m_szContentFolder, null, "Load", "Select");
		}
		catch (Exception t)
		{
			Monitoring.Exception(t, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
		}
	}

    /// <summary>
    /// Cancelling leaves the current preview unchanged.
    /// </summary>
    private void onCancelBrowser()
    {
    }

    private void onSelectFile(string path)
    {
        try
        {
            // The path is stored before the size check, so a file that is too large is first
            // accepted and then cleared.
            _item.m_szPreviewFile = path;
            FileInfo info = new FileInfo(path);
            // The limit is 1,000,000 bytes; a file of 1,000,001 bytes is rejected. After the path
            // is cleared, RefreshPreviewImage hides the image.
            if (info.Length > 1000000)
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("MODDING_SIZE_IMAGE_ERROR"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
                _item.m_szPreviewFile = string.Empty;
            }

            RefreshPreviewImage();
        }
        catch (Exception t)
        {
            Monitoring.Exception(t, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// The page always allows removal from the central grid.
    /// </summary>
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    /// <summary>
    /// The item being edited. Validation and the upload callbacks change it in place.
    /// </summary>
    private LibMETIER.Modding.ItemWorkshop _item;
    /// <summary>
    /// Owner list, refreshed after a successful upload.
    /// </summary>
    private ModdingController _parent;
    /// <summary>
    /// The last browser created by browsePreview_Click. Each click creates a new one and replaces
    /// this reference.
    /// </summary>
    private SimpleFileBrowser.FileBrowser fileBrowser;
}
