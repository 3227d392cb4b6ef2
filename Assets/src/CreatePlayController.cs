/*
 * Drives a Unity panel that either creates a new play system or edits the starting formation and
 * defense type of the one the parent is showing. The one-argument Init resets the panel for
 * creation, and the two-argument Init loads the current system's values and locks its name.
 * ValiderCreation checks the name, ensures the local folders exist, picks a file name not already
 * taken by numbering it, then hands the two combo indices and the name to the parent.
 * valider_modification writes the indices back onto the existing system. Both validations use
 * _parent, which is only assigned by an Init call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibSVC;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.EventSystems;


    public class CreatePlayController : MonoBehaviour
    {
        public ComboBox comboBox_formation;

        public ComboBox comboBox_defense;

        public GameObject grid_creation_systeme;

        public ExtendedButton image_valider;

        public ExtendedButton image_modifier_valider;

        public ExtendedButton image_annuler;

        public ExtendedTextController textBlock_right_bloc_title;

        public ExtendedTextController textBlock_nom_systeme;

        public ExtendedTextController textBlock_formation_depart;

        public ExtendedTextController textBlock_defense;

        public TextboxController NomSysteme;

        public GameObject separation_bloc_right;

        private CreationPlayController _parent;


        /// <summary>
        /// The position of each label is the defense value stored for a system: the selected index
        /// of comboBox_defense is passed on as is, and TypeDeDefense is read back as an index into
        /// this six-entry array. The labels are looked up once, when the component instance is
        /// constructed, not on each Init.
        /// </summary>
        string[] ListeDefense = { Localisation.GetStringFromResources("NEWSYS_INDIV_DEMI"), Localisation.GetStringFromResources("NEWSYS_INDIV_TOUT"), Localisation.GetStringFromResources("NEWSYS_ZONE_23"), Localisation.GetStringFromResources("NEWSYS_ZONE_32"), Localisation.GetStringFromResources("NEWSYS_ZONE_131"), Localisation.GetStringFromResources("ZONE_PRESS") };

        /// <summary>
        /// Prepares the panel for creating a system: the name is emptied and editable, the first
        /// formation and first defense are preselected, and only image_valider is shown, so saving
        /// goes through ValiderCreation.
        /// </summary>
        public void Init(CreationPlayController parent)
        {
            try
            {
                this._parent = parent;

                this.grid_creation_systeme.SetActive(true);
                this.NomSysteme.textbox.text = string.Empty;
                this.NomSysteme.textbox.interactable = true;
                // The selected indices start at -1 before the lists are rebuilt. ValiderCreation
                // rejects any index below 0.
                this.comboBox_defense.SelectedIndex = -1;
                this.comboBox_formation.SelectedIndex = -1;
                this.textBlock_right_bloc_title.Text = Localisation.GetStringFromResources("NEWSYS_CREER_TITRE");
                
                this.image_valider.gameObject.SetActive(true);
                this.image_modifier_valider.gameObject.SetActive(false);
                this.textBlock_nom_systeme.Text = Localisation.GetStringFromResources("NEWSYS_NOM_SYSTEME") + Localisation.GetColon();
                this.textBlock_formation_depart.Text = Localisation.GetStringFromResources("NEWSYS_FORMATION") + Localisation.GetColon();

                // Only two formations exist, so a created system's formation is 0 or 1. The second
                // label's resource key is built by appending _parent.femme, so the text shown
                // depends on that value.
                string[] formations = new string[]
                {
                    Localisation.GetStringFromResources("TACTIQUE_FORMATION_MODERNE"),
                    Localisation.GetStringFromResources("TACTIQUE_FORMATION_1" + _parent.femme)
                };

               

                this.comboBox_formation.ClearItems();

                System.Collections.Generic.List<ComboBox.OptionData> listeformations = new List<ComboBox.OptionData>();
                foreach (string formationitem in formations)
                {
                    listeformations.Add(new ComboBox.OptionData(formationitem));
                }
                // Marks the first formation as the initial choice.
                listeformations[0].isSelected = true;

                this.comboBox_formation.AddItems(listeformations);

                this.textBlock_defense.Text = Localisation.GetStringFromResources("NEWSYS_FACE") + Localisation.GetColon();

                this.comboBox_defense.ClearItems();

                System.Collections.Generic.List<ComboBox.OptionData> listededefence = new List<ComboBox.OptionData>();
                foreach (string defenseitem in ListeDefense)
                {
                    listededefence.Add(new ComboBox.OptionData(defenseitem));
                }

                // Marks the first defense entry as the initial choice.
                listededefence[0].isSelected = true;

                this.comboBox_defense.AddItems(listededefence);

                this.image_annuler.SetText(Localisation.GetStringFromResources("TACTIQUE_ANNULER"));
                this.image_modifier_valider.SetText(Localisation.GetStringFromResources("SAVE"));
                this.image_valider.SetText(Localisation.GetStringFromResources("SAVE"));

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Prepares the panel for editing the system held in _parent._visualisation._systeme. The
        /// stored values reselect the combo entries, the name is shown read-only, and
        /// image_modifier_valider replaces image_valider, so saving goes through
        /// valider_modification.
        /// </summary>
        public void Init(bool modification, CreationPlayController parent)
        {
            try
            {
                this._parent = parent;
                this.textBlock_nom_systeme.Text = Localisation.GetStringFromResources("NEWSYS_NOM_SYSTEME") + Localisation.GetColon();
                this.textBlock_formation_depart.Text = Localisation.GetStringFromResources("NEWSYS_FORMATION") + Localisation.GetColon();

                string[] formations = new string[]
                {
                    Localisation.GetStringFromResources("TACTIQUE_FORMATION_MODERNE"),
                    Localisation.GetStringFromResources("TACTIQUE_FORMATION_1" + _parent.femme),
                };

                this.comboBox_formation.ClearItems();
                List<ComboBox.OptionData> listeformations = new List<ComboBox.OptionData>();
                foreach (string formationitem in formations)
                {
                    listeformations.Add(new ComboBox.OptionData(formationitem));
                }
                // FormationDepart is used directly as an index into the two-element list. A stored
                // value outside 0..1 throws and lands in the catch below, leaving the name, title
                // and buttons unset.
                listeformations[_parent._visualisation._systeme.FormationDepart].isSelected = true;

                this.comboBox_formation.AddItems(listeformations);

                this.textBlock_defense.Text = Localisation.GetStringFromResources("NEWSYS_FACE") + Localisation.GetColon();

                this.comboBox_defense.ClearItems();

                List<ComboBox.OptionData> listeDeDefence = new List<ComboBox.OptionData>();
                foreach (string defenceitem in ListeDefense)
                {
                    listeDeDefence.Add(new ComboBox.OptionData(defenceitem));
                }

                // TypeDeDefense must lie in 0..5 to index the ListeDefense entries. Any other
                // value throws, as with the formation above.
                listeDeDefence[_parent._visualisation._systeme.TypeDeDefense].isSelected = true;

                this.comboBox_defense.AddItems(listeDeDefence);

                this.textBlock_right_bloc_title.Text = Localisation.GetStringFromResources("NEWSYS_LABEL_MODIF");


                this.NomSysteme.textbox.text = _parent._visualisation._systeme.Nom;
                // The name cannot be changed while editing, because saving only writes back the
                // formation and defense of the existing system.
                this.NomSysteme.textbox.interactable = false;
                this.image_annuler.SetText(Localisation.GetStringFromResources("TACTIQUE_ANNULER"));
                this.image_modifier_valider.SetText(Localisation.GetStringFromResources("SAVE"));
                this.image_valider.SetText(Localisation.GetStringFromResources("SAVE"));
                this.image_valider.gameObject.SetActive(false);
                this.image_modifier_valider.gameObject.SetActive(true);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Handles the create button. It checks the name for illegal file characters, then for
        /// length and selections, prevents a file name clash, and only then builds and finalises
        /// the system and closes the window.
        /// </summary>
        public void ValiderCreation()
        {
            try
            {
                //on verifie que le nom ne contient pas des caractères inavouables
                if (NomSysteme.Text.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
                {
                    // A name containing any character not allowed in a file name stops here with
                    // an error popup, before any folder is touched.
                    GameController.This.Afficher_pop_up(PopupType.Ok, LibLOCA.Localisation.GetStringFromResources("ERROR_SPECIAL_CARACTERS_NEW_PLAY"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null);
                }
                else
                {
                    // The name must be at least three characters long. For example, "ab" falls
                    // through to the empty-field popup below.
                    if (this.NomSysteme.Text.Length > 2 && this.comboBox_formation.SelectedIndex >= 0 && this.comboBox_defense.SelectedIndex >= 0)
                    {
                        string nomSystemeOnly = string.Empty;
                        string nomSysteme = this.NomSysteme.Text;
                        // Both system folders are created on demand and passed to
                        // Files.GrantAccess only when they are newly created. Directory.GetFiles
                        // below needs the custom folder to exist.
                        if (!Directory.Exists(Path.GetFullPath(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL)))
                        {
                            Directory.CreateDirectory((Path.GetFullPath(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL)));
                            Files.GrantAccess(Path.GetFullPath(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL));
                        }

                        if (!Directory.Exists(Path.GetFullPath(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM)))
                        {
                            Directory.CreateDirectory((Path.GetFullPath(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM)));
                            Files.GrantAccess(Path.GetFullPath(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM));

                        }

                        //on ajoute un numéro si le nom existe déjà
                        string[] myfilelist = Directory.GetFiles(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM, "*.xml");
                        // Makes the name unique against the existing .xml files, ignoring case.
                        // Each match appends the next counter to the original name, and i = -1
                        // restarts the scan at 0 after the loop increment. Example: with
                        // "Attaque.xml" and "Attaque1.xml" present, the name "attaque" becomes
                        // "attaque1", is found again, and ends as "attaque2".
                        int nbsys = myfilelist.Length;
                        int iii = 0;
                        nomSystemeOnly = nomSysteme;
                        for (int i = 0; i < nbsys; i++)
                        {
                            if (myfilelist[i].ToLower() == Path.Combine(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM, nomSysteme + ".xml").ToLower())
                            {
                                iii++;
                                nomSysteme = nomSystemeOnly + iii;
                                i = -1;
                            }
                        }


                        // Passes the formation index, the defense index and the deduplicated name
                        // without its .xml extension. InitialiserSysteme must run before
                        // FinaliserCreationSysteme.
                        this._parent.InitialiserSysteme(
                            this.comboBox_formation.SelectedIndex,
                            this.comboBox_defense.SelectedIndex,
                            nomSysteme);

                        this._parent.FinaliserCreationSysteme();



                        // Hides the creation grid, the separator and the title before the window
                        // is removed and the background popup is hidden.
                        this.grid_creation_systeme.gameObject.SetActive(false);
                        this.separation_bloc_right.gameObject.SetActive(false);
                        this.textBlock_right_bloc_title.gameObject.SetActive(false);

                        GameController.This.RemoveWindowOver(this.gameObject);
                        GameController.This.HideBackgroundPopup(true);
                    }
                    else
                    {
                        GameController.This.Afficher_pop_up(PopupType.Ok, LibLOCA.Localisation.GetStringFromResources("POPUP_CHAMP_VIDE"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Handles the save button in edit mode. It copies the two selected indices straight onto
        /// the system being viewed, with no further checks, then lets the parent finalise the
        /// change before the window is closed.
        /// </summary>
        public void valider_modification()
        {
            try
            {
                this._parent._visualisation._systeme.FormationDepart = this.comboBox_formation.SelectedIndex;
                this._parent._visualisation._systeme.TypeDeDefense = this.comboBox_defense.SelectedIndex;
                this._parent.FinaliserModificationSysteme();
                GameController.This.RemoveWindowOver(this.gameObject);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }   

        /// <summary>
        /// Closes the panel and its background without touching the parent or any system.
        /// </summary>
        public void image_annuler_MouseDown()
        {
            try
            {
                GameController.This.RemoveWindowOver(this.gameObject);
                GameController.This.HideBackgroundPopup(true);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
           
        }
        public void comboBox_defense_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
        {
        }
        public void comboBox_formation_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
        {
        }
    }
