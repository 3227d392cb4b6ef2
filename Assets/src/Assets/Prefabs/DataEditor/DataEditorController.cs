/*
 * Lets the user pick a database to edit and a category of records to browse, and closes the
 * editor. Init fills DatabaseChoice with one entry per local mod and one per save file in the
 * Saves folder; each entry carries the file path. Picking a database hides that list and shows
 * TypeDisplay with five record categories. Close asks for confirmation only when a game is loaded,
 * and PopupConfirmationClose then quits that game and removes the window.
 */
using LibLOCA;
using LibMETIER.Joueurs;
using LibMETIER.Modding;
using LibSVC;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Assets.Prefabs.DataEditor
{
    public class DataEditorController : MonoBehaviour
    {
        public ExtendedTextController textblockChoiceDatabase;
        public TextboxController textboxSearch;

        public ComboBox DatabaseChoice;

        public ComboBox TypeDisplay;

        public void Init()
        {
            try
            {
                this.textblockChoiceDatabase.Text = Localisation.GetStringFromResources("CREDIT_BASE") + Localisation.GetColon();
                this.TypeDisplay.gameObject.SetActive(false);
                this.textboxSearch.gameObject.SetActive(false);
                List<ComboBox.OptionData> list = new List<ComboBox.OptionData>();
                List<ItemWorkshop> list2 = LibSVC.Modding.Modding_SVC.RechercherTousLesModsLocaux(false, true);
                for (int i = 0; i < list2.Count; i++)
                {
                    // The third argument is the mod's content folder joined with
                    // "/Database.pbmsave", so every mod entry points at a file of that name.
                    list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("TYPE_BDD_MOD") + "/" + list2[i].m_szTitle, null, list2[i].m_szContentFolder + "/Database.pbmsave", null, null));
                }
                // Directory.GetFiles throws if the Saves folder is missing; control then jumps to
                // the catch before ClearItems, so DatabaseChoice keeps its previous items.
                string[] files = Directory.GetFiles(Path.Combine(LibCONSTANTES.Options.Options_CONSTANTES.dossierMesDocuments, "Saves"), "*.pbmsave");
                for (int j = 0; j < files.Length; j++)
                {
                    // Splitting on backslash, slash and dot puts the extension last, so the
                    // second-to-last piece is the bare file name: "…\Saves\career.pbmsave" gives
                    // "career".
                    string[] array = files[j].Split(new char[] { '\\', '.', '/' });
                    string text = array[array.Length - 2];
                    // The stored path is rebuilt from the Saves folder, the bare name and the
                    // extension.
                    list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("TYPE_BDD_SAVE") + "/" + text, null, Path.Combine(LibCONSTANTES.Options.Options_CONSTANTES.dossierMesDocuments, "Saves", text + ".pbmsave"), null, null));
                }
                // The list is cleared before adding, so calling Init again does not duplicate
                // entries.
                this.DatabaseChoice.ClearItems();
                this.DatabaseChoice.AddItems(list);
            }
            catch (Exception exception)
            {
                // Errors are logged with the class and method name and are not rethrown, so the
                // window stays open.
                LibTRANSVERSE.Helper.Monitoring.Exception(exception, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("Init"));
            }
        }

        public void DatabaseSelectionChanged(ComboBox combobox, ComboBox.OptionData item)
        {
            try
            {
                // The database list is hidden and the category list shown in its place, so only
                // one choice is visible at a time.
                this.DatabaseChoice.gameObject.SetActive(false);
                this.TypeDisplay.gameObject.SetActive(true);
                this.TypeDisplay.ClearItems();
                List<ComboBox.OptionData> list = new List<ComboBox.OptionData>();
                list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("JOUEURS")));
                list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("SEARCH_EQUIPE")));
                list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("SEARCH_COACH")));
                list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("COMPETITION_LISTE")));
                list.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("SEARCH_TOWNS")));
                // The first category is marked selected before the items are added, so the list
                // opens on it.
                list[0].isSelected = true;
                this.TypeDisplay.AddItems(list);
            }
            catch (Exception exception)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exception, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("DatabaseSelectionChanged"));
            }
        }

        public void Close()
        {
            if (LibBDD.Connexion_Bdd.IsPartieLoaded())
            {
                GameController.This.Afficher_pop_up(PopupType.YesNo, Localisation.GetStringFromResources("DATAEDITOR_SAVE"), Localisation.GetStringFromResources("QUIT"), new GameController.PopupReturn(this.PopupConfirmationClose), null, true, true);
            }
            else
            {
                // With no game loaded there is nothing to confirm, so this calls the callback
                // directly with Yes.
                this.PopupConfirmationClose(PopupResult.Yes, null);
            }
        }

        /// <summary>
        /// Runs either as the popup callback or directly from Close, which is why the loaded-game
        /// check is repeated here.
        /// </summary>
        private void PopupConfirmationClose(PopupResult popupResult, object tag)
        {
            if (LibBDD.Connexion_Bdd.IsPartieLoaded())
            {
                // The user's answer is passed on as a bool: true only for Yes.
                LibBDD.Connexion_Bdd.quitterLaPartie(popupResult == PopupResult.Yes);
            }
            GameController.This.RemoveWindowOver(base.gameObject);
        }
    }
}
