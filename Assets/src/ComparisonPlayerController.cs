/*
 * Shows two basketball players side by side. Each side gets an identity header, a four-bar chart
 * of averages, an attribute-by-attribute grid with signed differences and a total, and the
 * player's career in a hosted sub-view. Init resolves the two player ids, falling back to a static
 * history of recently viewed players when an id is 0, then builds the attribute icon and label
 * table, the "compare with" combo box and both headers. Remplir then rebuilds the grid and the
 * careers. Choosing a combo box entry or pressing the swap button reruns the same steps in the
 * same order. resetChamp clears the grid before every rebuild, because each fill step appends rows
 * and children instead of replacing them.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes;
using LibMETIER.Geographie;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
// ReSharper disable ExpressionIsAlwaysNull

#endregion

[SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
public class ComparisonPlayerController : MonoBehaviour, IPageBPM
    {
        /// <summary>
        /// Receives two localized tab headers in Init, one for the attribute comparison and one for
        /// the detailed statistics.
        /// </summary>
        public TabControl tabcontrol1;
  
        /// <summary>
        /// Its label is set to "&lt;=&gt;" in Init. The public method buttonIntervertirJoueur_Click
        /// exchanges the two players and rebuilds the page.
        /// </summary>
        public ExtendedButton buttonIntervertirJoueur;
        /// <summary>
        /// Lists candidates for the second player. RemplirContextDernierJoueurs replaces its items,
        /// and each player item calls Changer_comparaison when chosen.
        /// </summary>
        public ComboBox buttonComparerAvec;
        public ExtendedTextController textBlock1;

        /// <summary>
        /// Holds the comparison table. Its Rows list and its child objects are built together, and
        /// resetChamp clears both, so row indices taken from Rows.Count stay in line with the
        /// children placed on those rows.
        /// </summary>
        public ExtendedGrid gridComparaisonAttributs;

        /// <summary>
        /// Each chart gets four bars from RemplirGraphique.
        /// ModifierLaTailleEnFonctionDeLaResolution gives both charts the same size for a given
        /// width.
        /// </summary>
        public BarChartController graphique_joueur_1;
        public BarChartController graphique_joueur_2;

        /// <summary>
        /// Each container hosts one career sub-view created in RemplirCarrieres. Previous children
        /// are removed first, so each container keeps a single career view.
        /// </summary>
        public GameObject carriere_1_contenu;
        public GameObject carriere_2_contenu;

        /// <summary>
        /// Team labels. They show a team hyperlink, or the localized free-agent text when the
        /// player has no positive team id.
        /// </summary>
        public ExtendedTextController label_equipe_joueur_1;
        public ExtendedTextController label_equipe_joueur_2;

        /// <summary>
        /// Flag images. The second flag of each player is shown only when that player has a
        /// positive second nationality, and is hidden otherwise.
        /// </summary>
        public ExtendedImageController joueur1_pays1;
        public ExtendedImageController joueur1_pays2;

        public ExtendedImageController joueur2_pays1;
        public ExtendedImageController joueur2_pays2;

        /// <summary>
        /// Name, position and age/height/weight labels for the left side. They are filled only by
        /// RemplirJoueur1, so they keep their previous text if the player cannot be loaded.
        /// </summary>
        public ExtendedTextController label_nom_joueur_1;
        public ExtendedTextController label_poste_joueur_1;
        public ExtendedTextController label_taille_joueur_1;

        public ExtendedTextController label_nom_joueur_2;
        public ExtendedTextController label_poste_joueur_2;
        public ExtendedTextController label_taille_joueur_2;

        #region -
        /// <summary>
        /// Player records loaded by id through Joueurs_SVC. A record stays null when its id is 0 or
        /// the lookup finds nothing, and remplirComparaisonJoueurs then builds only the header row.
        /// </summary>
        Joueur joueur1 = null;
        Joueur joueur2 = null;
        CareerPlayerController cj2;
        CareerPlayerController cj;

        /// <summary>
        /// Ids behind joueur1 and joueur2, with 0 meaning no player. The careers, the combo box
        /// filter and the swap button work from these ids; the records are reloaded from them.
        /// </summary>
        private int idJoueur1;
        private int idJoueur2;
        #endregion

        #region joueurs consultes
        /// <summary>
        /// Static, so every instance shares it. It holds the ids of recently viewed players, oldest
        /// first. Init reads from its end to choose default players, and
        /// RemplirContextDernierJoueurs lists every entry.
        /// </summary>
        private static List<int> DerniersJoueursConsultes = new List<int>();
        
        /// <summary>
        /// Appends an id only when it is absent, so this path adds no duplicates. When the list
        /// already holds exactly ten ids, the oldest (index 0) is removed first. Example: with ids
        /// 1 to 10, adding 11 leaves 2 to 11. Adding 5 again changes nothing and does not move 5 to
        /// the end.
        /// </summary>
        public static void addJoueursConsultes(int id_joueur)
        {
            if (!DerniersJoueursConsultes.Contains(id_joueur))
            {
                // Only this method checks the count. Init appends to the list directly without
                // removing the oldest entry.
                if (DerniersJoueursConsultes.Count() == 10)
                {
                    DerniersJoueursConsultes.RemoveAt(0);
                }

                DerniersJoueursConsultes.Add(id_joueur);
            }
        }

        /// <summary>
        /// Returns the live list, not a copy. A caller that modifies it changes the history seen by
        /// every comparison view.
        /// </summary>
        public static List<int> getDerniersJoueursConsultes()
        {
            return DerniersJoueursConsultes;
        }
        #endregion

        /// <summary>
        /// Static map from an attribute key to its icon sprite and localized label. Init rebuilds
        /// it on every call. remplirComparaisonJoueurs looks entries up by the same string keys, so
        /// a key missing here raises KeyNotFoundException there; the catch logs it, and the
        /// remaining rows and the total are not built.
        /// </summary>
        public static Dictionary<string, Tuple<Sprite , string>> SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR;

        /// <summary>
        /// Photo images, one per side. Their path is set in the fill methods and their size by the
        /// resolution method.
        /// </summary>
        public ExtendedImageController photo_joueur1;
        public ExtendedImageController photo_joueur2;

        #region -

        /// <summary>
        /// Must run before Remplir, since it sets the ids, the lookup table and the two headers
        /// that Remplir relies on. An id of 0 asks for a default from the recent-player history,
        /// newest first. Init fills the headers but not the grid or the careers.
        /// </summary>
        public void Init(int id_joueur1, int id_joueur2 )
        {
            try
            {
                // Rebuilt on each call, so the labels follow Localisation's current strings and
                // the sprites come from the current GameController.
                SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR = new Dictionary<string, Tuple<Sprite ,string>>
                {
                    {"tir_3_points", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_3pts, Localisation.GetStringFromResources("JOUEUR_DETAIL_3P"))},
                    {"tir_2_points", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_2pts, Localisation.GetStringFromResources("JOUEUR_DETAIL_2P"))},
                    {"lancer_franc", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_LF, Localisation.GetStringFromResources("JOUEUR_DETAIL_LF"))},
                    {"dribbles", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Dribble, Localisation.GetStringFromResources("JOUEUR_DETAIL_DRIBBLE"))},
                    {"passe", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Pass, Localisation.GetStringFromResources("JOUEUR_DETAIL_PASSE"))},      
                    {"penetration", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Drive, Localisation.GetStringFromResources("JOUEUR_DETAIL_DRIVE"))},
                    {"tir_interieur", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_InsideShot, Localisation.GetStringFromResources("JOUEUR_DETAIL_INT"))},
                    {"creation_tir", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_CreationShot, Localisation.GetStringFromResources("JOUEUR_DETAIL_CREATION"))},
                    {"defense_interieur", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Inside_Defense, Localisation.GetStringFromResources("JOUEUR_DETAIL_DEF_INT"))},
                    {"defense_exterieur", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Outside_Defense, Localisation.GetStringFromResources("JOUEUR_DETAIL_DEF_EXT"))},
                    {"interception", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Steal, Localisation.GetStringFromResources("JOUEUR_DETAIL_INTER"))},
                    {"rebond_offensif", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Off_Reb, Localisation.GetStringFromResources("JOUEUR_DETAIL_REB_OFF"))},
                    {"rebond_defensif", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Def_Reb, Localisation.GetStringFromResources("JOUEUR_DETAIL_REB_DEF"))},
                    {"contre", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Block, Localisation.GetStringFromResources("JOUEUR_DETAIL_CONTRE"))},    
                    {"collectif", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Collective, Localisation.GetStringFromResources("JOUEUR_DETAIL_COLLECTIF"))},
                    {"sang_froid", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_SangFroid, Localisation.GetStringFromResources("JOUEUR_DETAIL_SANG"))},
                    {"placement", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Placement, Localisation.GetStringFromResources("JOUEUR_DETAIL_PLACEMENT"))},
                    {"influence", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Influence, Localisation.GetStringFromResources("JOUEUR_DETAIL_INFLUENCE"))},
                    {"regularite", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Regularity, Localisation.GetStringFromResources("JOUEUR_DETAIL_REGULARITE"))},
                    {"experience", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Experience, Localisation.GetStringFromResources("JOUEUR_DETAIL_EXP"))},
                    {"vitesse", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Speed, Localisation.GetStringFromResources("JOUEUR_DETAIL_VITESSE"))},
                    {"endurance", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Stamina, Localisation.GetStringFromResources("JOUEUR_DETAIL_END"))},
                    {"detente", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Jump, Localisation.GetStringFromResources("JOUEUR_DETAIL_DETENTE"))},
                    {"puissance", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Puissance, Localisation.GetStringFromResources("JOUEUR_DETAIL_PUISSANCE"))},
                    {"acceleration", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Acceleration, Localisation.GetStringFromResources("JOUEUR_DETAIL_ACC"))},
                    {"explosivite", new Tuple<Sprite, string>(GameController.This.Sprites.Player_Attribute_Explosivity, Localisation.GetStringFromResources("JOUEUR_DETAIL_EXPLOSIVITE"))}
                };

                List<string> headers = new List<string>() { Localisation.GetStringFromResources("JOUEUR_DETAIL_CARACTERISTIQUE"), Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_NOM") };
                tabcontrol1.SetHeaders(headers);

                // Title, swap-button label and combo-box caption are set here on every Init,
                // before any player data is read.
                this.textBlock1.Text = Localisation.GetStringFromResources("COMPARAISON_TITRE_PAGE");
                this.buttonIntervertirJoueur.SetText("<=>",true);
                this.buttonComparerAvec.Text = Localisation.GetStringFromResources("COMPARAISON_BUTTON_COMPARER_AVEC");

                this.idJoueur1 = id_joueur1;
                this.idJoueur2 = id_joueur2;

                // Index of the newest history entry, or -1 when the history is empty. It is read
                // before any id is appended below, so defaults come only from players that were
                // already in the history when this call began.
                int countDernier = DerniersJoueursConsultes.Count() - 1;

                // Example: with history [5, 8, 12] and both ids 0, countDernier is 2, player one
                // becomes 12 and countDernier drops to 1. A non-zero id is instead appended to the
                // history if it is not already there.
                if (this.idJoueur1 == 0)
                {
                    if (countDernier >= 0)
                    {
                        this.idJoueur1 = DerniersJoueursConsultes[countDernier--];
                    }
                }
                else
                {
                    if (!DerniersJoueursConsultes.Contains(this.idJoueur1))
                    {
                        // Appends without the removal of the oldest entry that addJoueursConsultes
                        // performs when ten ids are held.
                        DerniersJoueursConsultes.Add(this.idJoueur1);
                    }
                }

                // The second default skips an entry equal to player one. Continuing [5, 8, 12]:
                // index 1 holds 8, which is not 12, so player two becomes 8. With player one given
                // as 8 and history [5, 8], index 1 equals 8, so player two becomes index 0, which
                // is 5. With history [8] alone there is no earlier entry, and player two stays 0.
                if (this.idJoueur2 == 0)
                {
                    if (countDernier >= 0)
                    {
                        if (DerniersJoueursConsultes[countDernier] != this.idJoueur1)
                        {
                            this.idJoueur2 = DerniersJoueursConsultes[countDernier--];
                        }
                        else
                        {
                            // Requiring countDernier above 0 makes the pre-decrement below land on
                            // index 0 or higher.
                            if (countDernier > 0)
                            {
                                this.idJoueur2 = DerniersJoueursConsultes[--countDernier];
                            }
                        }
                    }
                }
                else
                {
                    if (!DerniersJoueursConsultes.Contains(this.idJoueur2))
                    {
                        DerniersJoueursConsultes.Add(this.idJoueur2);
                    }
                }

                // The combo box is filled before the records load. It filters only by idJoueur1,
                // which is settled by this point.
                this.RemplirContextDernierJoueurs(Changer_comparaison);

                // Both tests are needed: 0 marks a missing player, and the lookup can return null
                // for an unknown id. When either fails, that side's header keeps whatever it
                // showed before.
                this.joueur1 = Joueurs_SVC.RechercherJoueurParId(this.idJoueur1);
                if (this.idJoueur1 != 0 && this.joueur1 != null)
                {
                    this.RemplirJoueur1();
                }

                this.joueur2 = Joueurs_SVC.RechercherJoueurParId(this.idJoueur2);
                if (this.idJoueur2 != 0 && this.joueur2 != null)
                {
                    this.RemplirJoueur2();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged with the type and method name. Fields set before the failure
                // keep their values, so a later Remplir works on whatever state was reached.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Order matters. resetChamp empties the grid so the header lands on row 0, then the table
        /// is built from the records loaded by Init, then both career views are recreated.
        /// </summary>
        public void Remplir()
        {
            this.resetChamp();
            this.remplirComparaisonJoueurs();
            this.RemplirCarrieres();
        }

        /// <summary>
        /// The saved state is not read. Returning to the page rebuilds everything from the ids this
        /// instance already holds.
        /// </summary>
        public void RemplirBack(StateUserControl state)
        {
            this.Remplir();
        }

        /// <summary>
        /// Returns a fresh, empty state, so RemplirBack has nothing to restore beyond the
        /// instance's own fields.
        /// </summary>
        public StateUserControl GetState()
        {
            return new StateUserControl();
        }

        /// <summary>
        /// Always reports true, whatever ids are held.
        /// </summary>
        public bool CanStillBeDisplayed()
        {
            return true;
        }

        /// <summary>
        /// Chooses one of three size sets from the width alone: 1400 and wider, 1152 to 1399, and
        /// anything narrower. Example: a width of 1280 selects the middle set, giving charts of 160
        /// by 85 and photos 86 wide by 78 high. Both sides always receive identical sizes.
        /// </summary>
        public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
        {
            if (width >= 1400)
            {
                (this.graphique_joueur_1.transform as RectTransform).sizeDelta = new Vector2(180, 100);
                // Both wanted dimensions are set before RefreshSize, so the photo applies them in
                // one refresh.
                this.photo_joueur1.WantedHeight = 90;
                this.photo_joueur1.WantedWidth = 100;
                this.photo_joueur1.RefreshSize();

                (this.graphique_joueur_2.transform as RectTransform).sizeDelta = new Vector2(180, 100);
                this.photo_joueur2.WantedHeight = 90;
                this.photo_joueur2.WantedWidth = 100;
                this.photo_joueur2.RefreshSize();

            }
            else if (width >= 1152)
            {
                (this.graphique_joueur_1.transform as RectTransform).sizeDelta = new Vector2(160, 85);
                this.photo_joueur1.WantedHeight = 78;
                this.photo_joueur1.WantedWidth = 86;
                this.photo_joueur1.RefreshSize();

                (this.graphique_joueur_2.transform as RectTransform).sizeDelta = new Vector2(160, 85);
                this.photo_joueur2.WantedHeight = 78;
                this.photo_joueur2.WantedWidth = 86;
                this.photo_joueur2.RefreshSize();
            }
            else
            {
                (this.graphique_joueur_1.transform as RectTransform).sizeDelta = new Vector2(120, 65);
                this.photo_joueur1.WantedHeight = 60;
                this.photo_joueur1.WantedWidth = 70;
                this.photo_joueur1.RefreshSize();

                (this.graphique_joueur_2.transform as RectTransform).sizeDelta = new Vector2(120, 65);
                this.photo_joueur2.WantedHeight = 60;
                this.photo_joueur2.WantedWidth = 70;
                this.photo_joueur2.RefreshSize();
            }
        }
        #endregion

        #region EventRaised

        /// <summary>
        /// Handles a player item chosen in the combo box. The tag is the OptionData built in
        /// RemplirContextDernierJoueurs, whose Tag holds the player id; team group items carry the
        /// team and get no handler there. Only the second player changes: its header is refilled,
        /// the grid is cleared and rebuilt, and both careers are recreated. Player one's header is
        /// left as it was.
        /// </summary>
        private void Changer_comparaison(RectTransform transform, object controller, object tag)
        {
            try
            {
                ComboBox.OptionData option = (ComboBox.OptionData)tag;
                // Converts the boxed id back to an int. A tag that is not numeric throws here, and
                // the catch logs it before anything is changed.
                this.idJoueur2 = Convert.ToInt32(option.Tag);

                this.joueur2 = Joueurs_SVC.RechercherJoueurParId(this.idJoueur2);
                // The grid is reset after the new record is loaded and before any fill. A player
                // that cannot be found therefore ends with only the header row instead of the
                // previous comparison.
                this.resetChamp();
                if (this.idJoueur2 != 0 && this.joueur2 != null)
                {
                    this.RemplirJoueur2();
                }
                this.remplirComparaisonJoueurs();
                this.RemplirCarrieres();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

        #region private

        /// <summary>
        /// Recreates both career views from the current ids. Each container is emptied, then a
        /// fresh CareerPlayer prefab instance is activated, initialised with the id and three
        /// flags, stretched, parented and filled. An id of 0 is passed to the career view
        /// unchanged. A failure on the first side skips the second, since both share one try block.
        /// </summary>
        private void RemplirCarrieres()
        {
            try
            {
                GameController.This.Prefabs.ClearChildren(this.carriere_1_contenu.gameObject);
                this.cj = Instantiate(GameController.This.Prefabs.CareerPlayer).GetComponent<CareerPlayerController>();
                this.cj.gameObject.SetActive(true);
                this.cj.Init(this.idJoueur1, false, true,true);
                // The stretch is applied before SetParent with worldPositionStays false. The
                // instance keeps its local layout values relative to the container instead of
                // being adjusted to keep its world position.
                GameController.This.Prefabs.ResetTransformStretch(this.cj.gameObject);
                this.cj.transform.SetParent(this.carriere_1_contenu.transform, false);
                // Remplir runs only after the instance sits under its container, and the reference
                // is kept in the field.
                this.cj.Remplir();

                GameController.This.Prefabs.ClearChildren(this.carriere_2_contenu.gameObject);
                this.cj2 = Instantiate(GameController.This.Prefabs.CareerPlayer).GetComponent<CareerPlayerController>();
                this.cj2.gameObject.SetActive(true);
                this.cj2.Init(this.idJoueur2, false, true, true);
                GameController.This.Prefabs.ResetTransformStretch(this.cj2.gameObject);
                this.cj2.transform.SetParent(this.carriere_2_contenu.transform, false);
                this.cj2.Remplir();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Remplit le premier joueur
        /// </summary>
        private void RemplirJoueur1()
        {

            try
            {
                // The name label is rendered from the key "#j1". AjouterUnJoueur registers that
                // key with the player in lads, so GetXamlHyperlink turns it into a player link.
                // The team label does the same with its own key "#link" and its own list.
                List<AffichageDesHyperlinks> lads = new List<AffichageDesHyperlinks>();
                var key = "#j1";
                AffichageDesHyperlinks.AjouterUnJoueur(key, this.joueur1, ref lads);
                // A team id of 0 or below means no team. The localized free-agent text is then
                // shown with no link list.
                if (this.joueur1.EtatCivil.IdEquipe > 0)
                {
                    var e = Equipes_SVC.RechercherEquipeParId(this.joueur1.EtatCivil.IdEquipe);
                    List<AffichageDesHyperlinks> lad = new List<AffichageDesHyperlinks>();
                    var link = "#link";
                    AffichageDesHyperlinks.AjouterUneEquipe(link, e, ref lad, true);
                    this.label_equipe_joueur_1.GetXamlHyperlink(link, lad);
                }
                else
                {
                    this.label_equipe_joueur_1.GetXamlHyperlink(Localisation.GetStringFromResources("TRANSFERT_AGENT_LIBRE"), null);
                }
                // The main flag is always set. The second flag is activated for a positive second
                // nationality and deactivated otherwise, so a previous player's second flag does
                // not remain.
                this.joueur1_pays1.SetPath(Pays_SVC.GetDrapeauLink(this.joueur1.EtatCivil.Nationalite));
                if (this.joueur1.EtatCivil.Nationalite_bis > 0)
                {
                    this.joueur1_pays2.gameObject.SetActive(true);
                    this.joueur1_pays2.SetPath(Pays_SVC.GetDrapeauLink(this.joueur1.EtatCivil.Nationalite_bis));
                }
                else
                {
                    this.joueur1_pays2.gameObject.SetActive(false);
                }
                this.label_nom_joueur_1.GetXamlHyperlink(key, lads);
                this.label_poste_joueur_1.Text = Joueurs_SVC.GetPosteTextuelString(this.joueur1.Aptitudes, this.joueur1.EtatCivil.Sexe);

                // Joins age, the localized word for years, height and weight with ", ". Height is
                // cast to int before formatting, so any fractional part is dropped.
                this.label_taille_joueur_1.Text = ( this.joueur1.EtatCivil.Age + " " + Localisation.GetStringFromResources("GENERAL_ANS") + ", " + Joueurs_SVC.GetTailleString((int)this.joueur1.EtatCivil.Taille, true, true) + ", " + Joueurs_SVC.RechercherLePoidsDuJoueurStr(this.joueur1.EtatCivil.Poids, true, true));

                this.photo_joueur1.SetPath(Joueurs_SVC.RechercherLienPhoto(this.joueur1));

                // The chart is filled last. An exception earlier in this method skips it, because
                // the catch returns.
                this.RemplirGraphique(this.graphique_joueur_1, this.joueur1);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return;
            }

        }

        /// <summary>
        /// Remplit le deuxieme joueur
        /// </summary>
        private void RemplirJoueur2()
        {

            try
            {
                // Mirrors RemplirJoueur1 for the right-hand side. The same "#j1" key is reused; it
                // only has to match within the link list passed to this label, not across labels.
                List<AffichageDesHyperlinks> lads = new List<AffichageDesHyperlinks>();
                var key = "#j1";
                AffichageDesHyperlinks.AjouterUnJoueur(key, this.joueur2, ref lads);
                if (this.joueur2.EtatCivil.IdEquipe > 0)
                {
                    var e = Equipes_SVC.RechercherEquipeParId(this.joueur2.EtatCivil.IdEquipe);
                    List<AffichageDesHyperlinks> lad = new List<AffichageDesHyperlinks>();
                    var link = "#link";
                    AffichageDesHyperlinks.AjouterUneEquipe(link, e, ref lad, true);
                    this.label_equipe_joueur_2.GetXamlHyperlink(link, lad);
                    
                }
                else
                {
                    this.label_equipe_joueur_2.GetXamlHyperlink(Localisation.GetStringFromResources("TRANSFERT_AGENT_LIBRE"), null);
                }
                this.label_nom_joueur_2.GetXamlHyperlink(key, lads);
                this.label_poste_joueur_2.Text = Joueurs_SVC.GetPosteTextuelString(this.joueur2.Aptitudes, this.joueur2.EtatCivil.Sexe);

                this.label_taille_joueur_2.Text = (this.joueur2.EtatCivil.Age + " " + Localisation.GetStringFromResources("GENERAL_ANS") +", "+ Joueurs_SVC.GetTailleString((int)this.joueur2.EtatCivil.Taille, true, true) + ", " + Joueurs_SVC.RechercherLePoidsDuJoueurStr(this.joueur2.EtatCivil.Poids, true, true));
                // Unlike the first side, the flags are set after the name and size labels. An
                // exception in the lines above therefore leaves the previous flags in place.
                this.joueur2_pays1.SetPath(Pays_SVC.GetDrapeauLink(this.joueur2.EtatCivil.Nationalite));
                if (this.joueur2.EtatCivil.Nationalite_bis > 0)
                {
                    this.joueur2_pays2.gameObject.SetActive(true);
                    this.joueur2_pays2.SetPath(Pays_SVC.GetDrapeauLink(this.joueur2.EtatCivil.Nationalite_bis));
                }
                else
                {
                    this.joueur2_pays2.gameObject.SetActive(false);
                }

                this.photo_joueur2.SetPath(Joueurs_SVC.RechercherLienPhoto(this.joueur2));

                this.RemplirGraphique(this.graphique_joueur_2, this.joueur2);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return;
            }

        }

        /// <summary>
        /// Replaces the chart contents with four bars: the attack, defence, mental and physical
        /// averages. Each bar's short label is the first three characters of the localized name,
        /// and its longer text is the full name. Its colour comes from the average divided by 20,
        /// passed to Couleurs as a fraction. ClearDatas runs first so a previous player's bars do
        /// not pile up, and RefreshGraph redraws once after all four are added.
        /// </summary>
        private void RemplirGraphique(BarChartController cs, Joueur joueur)
        {
            try
            {
                
                cs.ClearDatas();
                // A localized name shorter than three characters makes Substring throw. The catch
                // logs it, and the chart keeps only the bars already added and is not refreshed.
                cs.AddData(new DataBarChart(Convert.ToSingle(joueur.Attributs.GetMoyenneAttaque()), Localisation.GetStringFromResources("JOUEUR_DETAIL_ATTAQUE").Substring(0, 3), Couleurs.RechercherCouleurDepuisPourcentage(joueur.Attributs.GetMoyenneAttaque() / 20), Color.clear, Localisation.GetStringFromResources("JOUEUR_DETAIL_ATTAQUE"),0));
                cs.AddData(new DataBarChart(Convert.ToSingle(joueur.Attributs.GetMoyenneDefense()), Localisation.GetStringFromResources("JOUEUR_DETAIL_DEFENSE").Substring(0, 3), Couleurs.RechercherCouleurDepuisPourcentage(joueur.Attributs.GetMoyenneDefense()/ 20), Color.clear, Localisation.GetStringFromResources("JOUEUR_DETAIL_DEFENSE"),0));
                cs.AddData(new DataBarChart(Convert.ToSingle(joueur.Attributs.GetMoyenneMental()), Localisation.GetStringFromResources("JOUEUR_DETAIL_MENTAL").Substring(0, 3), Couleurs.RechercherCouleurDepuisPourcentage(joueur.Attributs.GetMoyenneMental() / 20), Color.clear, Localisation.GetStringFromResources("JOUEUR_DETAIL_MENTAL"),0));
                cs.AddData(new DataBarChart(Convert.ToSingle(joueur.Attributs.GetMoyennePhysique()), Localisation.GetStringFromResources("JOUEUR_DETAIL_PHYSIQUE").Substring(0, 3), Couleurs.RechercherCouleurDepuisPourcentage(joueur.Attributs.GetMoyennePhysique() / 20), Color.clear, Localisation.GetStringFromResources("JOUEUR_DETAIL_PHYSIQUE"),0));
                cs.RefreshGraph();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return;
            }

        }

        /// <summary>
        /// Builds the table body. The header row is always built. Only when both records are loaded
        /// does it add one row per attribute where both values are non-zero, then a separator and a
        /// total row. Rows follow the fixed order of the checks below, not the order of the lookup
        /// table.
        /// </summary>
        private void remplirComparaisonJoueurs()
        {
            try
            {

                #region Libellé

                // Called on every rebuild, so the caller must clear the grid first. Otherwise the
                // header labels would stack on a row index that is no longer 0.
                creerEnTete();
                #endregion

                if (this.joueur1 != null && this.joueur2 != null)
                {
                   
                    #region Attribut

                    // nbLigne starts at 1 and grows after each row, so nbLigne - 1 is the number
                    // of attribute rows shown. totalDifference sums player two minus player one
                    // over those rows only.
                    int nbLigne = 1;
                    int totalDifference = 0;
                    // Example: three-point values of 15 for player one and 12 for player two give
                    // a difference of -3, added to the total. The row shows +3 on player one's
                    // side and -3 on player two's. If either value is 0, the attribute is left out
                    // entirely and does not count toward the total.
                    if (this.joueur1.TroisPts != 0 && this.joueur2.TroisPts != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["tir_3_points"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["tir_3_points"].Item2, this.joueur1.TroisPts, this.joueur2.TroisPts, nbLigne);
                        int difference = this.joueur2.TroisPts - this.joueur1.TroisPts;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.DeuxPts != 0 && this.joueur2.DeuxPts != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["tir_2_points"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["tir_2_points"].Item2, this.joueur1.DeuxPts, this.joueur2.DeuxPts, nbLigne);
                        int difference = this.joueur2.DeuxPts - this.joueur1.DeuxPts;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.LF != 0 && this.joueur2.LF != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["lancer_franc"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["lancer_franc"].Item2, this.joueur1.LF, this.joueur2.LF, nbLigne);
                        int difference = this.joueur2.LF - this.joueur1.LF;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.TirInterieur != 0 && this.joueur2.TirInterieur != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["tir_interieur"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["tir_interieur"].Item2, this.joueur1.TirInterieur, this.joueur2.TirInterieur, nbLigne);
                        int difference = this.joueur2.TirInterieur - this.joueur1.TirInterieur;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Penetration != 0 && this.joueur2.Penetration != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["penetration"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["penetration"].Item2, this.joueur1.Penetration, this.joueur2.Penetration, nbLigne);
                        int difference = this.joueur2.Penetration - this.joueur1.Penetration;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Dribble != 0 && this.joueur2.Dribble != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["dribbles"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["dribbles"].Item2, this.joueur1.Dribble, this.joueur2.Dribble, nbLigne);
                        int difference = this.joueur2.Dribble - this.joueur1.Dribble;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Passe != 0 && this.joueur2.Passe != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["passe"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["passe"].Item2, this.joueur1.Passe, this.joueur2.Passe, nbLigne);
                        int difference = this.joueur2.Passe - this.joueur1.Passe;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Creation != 0 && this.joueur2.Creation != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["creation_tir"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["creation_tir"].Item2, this.joueur1.Creation, this.joueur2.Creation, nbLigne);
                        int difference = this.joueur2.Creation - this.joueur1.Creation;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.DefenseInt != 0 && this.joueur2.DefenseInt != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["defense_interieur"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["defense_interieur"].Item2, this.joueur1.DefenseInt, this.joueur2.DefenseInt, nbLigne);
                        int difference = this.joueur2.DefenseInt - this.joueur1.DefenseInt;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.DefenseExt != 0 && this.joueur2.DefenseExt != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["defense_exterieur"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["defense_exterieur"].Item2, this.joueur1.DefenseExt, this.joueur2.DefenseExt, nbLigne);
                        int difference = this.joueur2.DefenseExt - this.joueur1.DefenseExt;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Interception != 0 && this.joueur2.Interception != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["interception"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["interception"].Item2, this.joueur1.Interception, this.joueur2.Interception, nbLigne);
                        int difference = this.joueur2.Interception - this.joueur1.Interception;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.RebondOff != 0 && this.joueur2.RebondOff != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["rebond_offensif"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["rebond_offensif"].Item2, this.joueur1.RebondOff, this.joueur2.RebondOff, nbLigne);
                        int difference = this.joueur2.RebondOff - this.joueur1.RebondOff;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.RebondDef != 0 && this.joueur2.RebondDef != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["rebond_defensif"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["rebond_defensif"].Item2, this.joueur1.RebondDef, this.joueur2.RebondDef, nbLigne);
                        int difference = this.joueur2.RebondDef - this.joueur1.RebondDef;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Contre != 0 && this.joueur2.Contre != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["contre"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["contre"].Item2, this.joueur1.Contre, this.joueur2.Contre, nbLigne);
                        int difference = this.joueur2.Contre - this.joueur1.Contre;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Collectif != 0 && this.joueur2.Collectif != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["collectif"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["collectif"].Item2, this.joueur1.Collectif, this.joueur2.Collectif, nbLigne);
                        int difference = this.joueur2.Collectif - this.joueur1.Collectif;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.SangFroid != 0 && this.joueur2.SangFroid != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["sang_froid"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["sang_froid"].Item2, this.joueur1.SangFroid, this.joueur2.SangFroid, nbLigne);
                        int difference = this.joueur2.SangFroid - this.joueur1.SangFroid;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Placement != 0 && this.joueur2.Placement != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["placement"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["placement"].Item2, this.joueur1.Placement, this.joueur2.Placement, nbLigne);
                        int difference = this.joueur2.Placement - this.joueur1.Placement;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Influence != 0 && this.joueur2.Influence != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["influence"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["influence"].Item2, this.joueur1.Influence, this.joueur2.Influence, nbLigne);
                        int difference = this.joueur2.Influence - this.joueur1.Influence;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Regularite != 0 && this.joueur2.Regularite != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["regularite"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["regularite"].Item2, this.joueur1.Regularite, this.joueur2.Regularite, nbLigne);
                        int difference = this.joueur2.Regularite - this.joueur1.Regularite;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Experience != 0 && this.joueur2.Experience != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["experience"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["experience"].Item2, this.joueur1.Experience, this.joueur2.Experience, nbLigne);
                        int difference = this.joueur2.Experience - this.joueur1.Experience;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Vitesse != 0 && this.joueur2.Vitesse != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["vitesse"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["vitesse"].Item2, this.joueur1.Vitesse, this.joueur2.Vitesse, nbLigne);
                        int difference = this.joueur2.Vitesse - this.joueur1.Vitesse;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Endurance != 0 && this.joueur2.Endurance != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["endurance"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["endurance"].Item2, this.joueur1.Endurance, this.joueur2.Endurance, nbLigne);
                        int difference = this.joueur2.Endurance - this.joueur1.Endurance;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Detente != 0 && this.joueur2.Detente != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["detente"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["detente"].Item2, this.joueur1.Detente, this.joueur2.Detente, nbLigne);
                        int difference = this.joueur2.Detente - this.joueur1.Detente;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Puissance != 0 && this.joueur2.Puissance != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["puissance"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["puissance"].Item2, this.joueur1.Puissance, this.joueur2.Puissance, nbLigne);
                        int difference = this.joueur2.Puissance - this.joueur1.Puissance;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Acc != 0 && this.joueur2.Acc != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["acceleration"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["acceleration"].Item2, this.joueur1.Acc, this.joueur2.Acc, nbLigne);
                        int difference = this.joueur2.Acc - this.joueur1.Acc;
                        totalDifference += difference;
                        nbLigne++;
                    }
                    if (this.joueur1.Explosivite != 0 && this.joueur2.Explosivite != 0)
                    {
                        this.ajouterLigneComparaisonAttribut(SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["explosivite"].Item1, SOURCE_IMAGE_TYPE_ATTRIBUT_JOUEUR["explosivite"].Item2, this.joueur1.Explosivite, this.joueur2.Explosivite, nbLigne);
                        int difference = this.joueur2.Explosivite - this.joueur1.Explosivite;
                        totalDifference += difference;
                        nbLigne++;
                    }

                    #endregion Attribut

                    // Passes the signed total, the number of attribute rows and nbLigne;
                    // creerLigneTotal computes the row index itself from the grid. Example:
                    // differences of -3, +2 and +4 give a total of +3, shown as -3 under player
                    // one and +3 under player two.
                    this.creerLigneTotal(totalDifference, nbLigne - 1, nbLigne);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return;
            }

        }

        /// <summary>
        /// Refills the combo box in three parts: the managed team's players as one group, the
        /// national team's players as another group, then each recent player as a top-level item.
        /// Player one's id is skipped in all three. Player two is not skipped, and a player can
        /// appear both in a team group and in the recent list. Every player item gets reh as its
        /// click handler and its id as its tag.
        /// </summary>
        public void RemplirContextDernierJoueurs(ClickEventHyperlink reh)
        {
            try
            {
                this.buttonComparerAvec.ClearItems();
                List<ComboBox.OptionData> divisions = new List<ComboBox.OptionData>();

                // Equipe 1
                if (Partie_Memoire.Equipe_id > 0)
                {
                    // A positive Partie_Memoire.Equipe_id selects the team. The group item carries
                    // the team's short name, its loaded logo and the team object, but no click
                    // handler.
                    Equipe e = Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                    ComboBox.OptionData odEquipe = new ComboBox.OptionData(e.NomCourtEquipe, Equipes_SVC.GetLinkLogo(e).LoadImage(), e);

                    foreach (int idJoueur in e.ListeJoueurs)
                    {
                        if (idJoueur != this.idJoueur1)
                        {
                            ComboBox.OptionData od = new ComboBox.OptionData(Joueurs_SVC.RechercherNomCourtJoueur(idJoueur), null, idJoueur, reh);
                            odEquipe.children.Add(od);
                        }
                    }
                    // A group is added only when it has at least one player. A team whose only
                    // listed player is player one produces no group.
                    if (odEquipe.children.Count > 0)
                    {
                        divisions.Add(odEquipe);
                    }

                }

                // Equipe 2

                if (Partie_Memoire.EquipeNationaleId > 0)
                {
                    // The same construction for the national team, chosen by a positive
                    // EquipeNationaleId. It is added after the club group, so it appears below it.
                    Equipe e = Equipes_SVC.RechercherEquipeParId(Partie_Memoire.EquipeNationaleId);
                    ComboBox.OptionData odEquipe = new ComboBox.OptionData(e.NomCourtEquipe, Equipes_SVC.GetLinkLogo(e).LoadImage(), e); 
                    foreach (int idJoueur in e.ListeJoueurs)
                    {
                        if (idJoueur != this.idJoueur1)
                        {
                            ComboBox.OptionData od = new ComboBox.OptionData(Joueurs_SVC.RechercherNomCourtJoueur(idJoueur), null, idJoueur, reh);
                            odEquipe.children.Add(od);
                        }
                    }
                    if (odEquipe.children.Count > 0)
                    {
                        divisions.Add(odEquipe);
                    }
                }

                // Recent players are listed in stored order, oldest first, with no icon.
                foreach (int idJoueur in DerniersJoueursConsultes)
                {
                    if (idJoueur != this.idJoueur1)
                    {
                        ComboBox.OptionData od = new ComboBox.OptionData(Joueurs_SVC.RechercherNomCourtJoueur(idJoueur) , null , idJoueur, reh);
                        divisions.Add(od);
                    }
                }

                // ClearItems at the start and AddItems here replace the whole list, so repeated
                // calls do not accumulate entries.
                buttonComparerAvec.AddItems(divisions);

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return;
            }
        }

        #region RemplissageTableau

        /// <summary>
        /// Adds grid row 0 with five pooled labels: difference in column 1, player one's rating in
        /// column 2, attribute in column 4, player two's rating in column 6 and difference in
        /// column 7. Columns 3 and 5 stay empty in this row because attribute rows put icons there.
        /// Two more rows follow, an auto row and a small spacer, so the first attribute row gets
        /// index 3.
        /// </summary>
        private void creerEnTete()
        {
            try
            {
                #region EnTete
                // The labels below hard-code row 0, so this row must be the first one added to an
                // empty grid.
                this.gridComparaisonAttributs.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));

                ExtendedTextController colonne1 = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
                colonne1.IsUpper = true;
                colonne1.SetText(Localisation.GetStringFromResources("COMPARAISON_LIBELLE_DIFFERENCE"));

                // Centre anchors and pivot with zero offsets let the grid cell place the label.
                // The same block repeats for every text cell in this class; icons anchor at the
                // top centre instead.
                var rt = colonne1.transform as RectTransform;
                rt.anchorMin = new Vector2(0.5f, 0.5f);
                rt.anchorMax = new Vector2(0.5f, 0.5f);
                rt.pivot = new Vector2(0.5f, 0.5f);
                rt.offsetMin = Vector2.zero;
                rt.offsetMax = Vector2.zero;

                GridElement ge = colonne1.GetComponent<GridElement>();
                ge.row = 0;
                ge.column = 1;
                ge.margin = MarginTypes.MarginEcartControlsSmall;

                colonne1.transform.SetParent(this.gridComparaisonAttributs.transform, false);

                ExtendedTextController colonne2 = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
                colonne2.IsUpper = true;
                colonne2.SetText(Localisation.GetStringFromResources("COMPARAISON_LIBELLE_NOTE"));

                var rt2 = colonne2.transform as RectTransform;
                rt2.anchorMin = new Vector2(0.5f, 0.5f);
                rt2.anchorMax = new Vector2(0.5f, 0.5f);
                rt2.pivot = new Vector2(0.5f, 0.5f);
                rt2.offsetMin = Vector2.zero;
                rt2.offsetMax = Vector2.zero;

                GridElement ge2 = colonne2.GetComponent<GridElement>();
                ge2.row = 0;
                ge2.column = 2;
                ge2.margin = MarginTypes.MarginEcartControlsSmall;

                colonne2.transform.SetParent(this.gridComparaisonAttributs.transform, false);

                ExtendedTextController colonne3 = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
                colonne3.IsUpper = true;
                colonne3.SetText(Localisation.GetStringFromResources("COMPARAISON_LIBELLE_ATTRIBUT"));


                var rt3 = colonne3.transform as RectTransform;
                rt3.anchorMin = new Vector2(0.5f, 0.5f);
                rt3.anchorMax = new Vector2(0.5f, 0.5f);
                rt3.pivot = new Vector2(0.5f, 0.5f);
                rt3.offsetMin = Vector2.zero;
                rt3.offsetMax = Vector2.zero;

                GridElement ge3 = colonne3.GetComponent<GridElement>();
                ge3.row = 0;
                ge3.column = 4;
                ge3.margin = MarginTypes.MarginEcartControlsSmall;

                colonne3.transform.SetParent(this.gridComparaisonAttributs.transform, false);

                ExtendedTextController colonne4 = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
                colonne4.IsUpper = true;
                colonne4.SetText(Localisation.GetStringFromResources("COMPARAISON_LIBELLE_NOTE"));

                var rt4 = colonne4.transform as RectTransform;
                rt4.anchorMin = new Vector2(0.5f, 0.5f);
                rt4.anchorMax = new Vector2(0.5f, 0.5f);
                rt4.pivot = new Vector2(0.5f, 0.5f);
                rt4.offsetMin = Vector2.zero;
                rt4.offsetMax = Vector2.zero;

                GridElement ge4 = colonne4.GetComponent<GridElement>();
                ge4.row = 0;
                ge4.column = 6;
                ge4.margin = MarginTypes.MarginEcartControlsSmall;

                colonne4.transform.SetParent(this.gridComparaisonAttributs.transform, false);

                ExtendedTextController colonne5 = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
                colonne5.IsUpper = true;
                colonne5.SetText(Localisation.GetStringFromResources("COMPARAISON_LIBELLE_DIFFERENCE"));

                var rt5 = colonne5.transform as RectTransform;
                rt5.anchorMin = new Vector2(0.5f, 0.5f);
                rt5.anchorMax = new Vector2(0.5f, 0.5f);
                rt5.pivot = new Vector2(0.5f, 0.5f);
                rt5.offsetMin = Vector2.zero;
                rt5.offsetMax = Vector2.zero;

                GridElement ge5 = colonne5.GetComponent<GridElement>();
                ge5.row = 0;
                ge5.column = 7;
                ge5.margin = MarginTypes.MarginEcartControlsSmall;

                colonne5.transform.SetParent(this.gridComparaisonAttributs.transform, false);

                this.gridComparaisonAttributs.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));
                this.gridComparaisonAttributs.Rows.Add(new DefinitionGridRow(SizeTypes.MinMargin, 0, 0, 0));

                #endregion EnTete
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return;
            }

        }

        /// <summary>
        /// Ajoute la ligne de total au tableau d'affichage
        /// </summary>
        private void creerLigneTotal(int difference, int nbAttribut, int indice)
        {
            // Appends two rows. The first holds a white separator spanning 15 columns. The second
            // is the total row: the total difference negated for player one's side at column 1,
            // the localized total label at column 4, and the total for player two's side at column
            // 7. The indice argument is replaced by the index of the row just added.
            try
            {
                this.gridComparaisonAttributs.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));

                SeparatorController sep = Instantiate(GameController.This.Prefabs.Separator).GetComponent<SeparatorController>();
                sep.color = ColorSeparator.White;
                GridElement ge = sep.GetComponent<GridElement>();
                ge.columnSpan = 15;
                // The separator takes the index of the row added just above, Rows.Count - 1.
                ge.row = this.gridComparaisonAttributs.Rows.Count - 1;
                ge.margin = MarginTypes.MarginTextVertical;
                sep.transform.SetParent(this.gridComparaisonAttributs.transform, false);

                this.gridComparaisonAttributs.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));
                indice = this.gridComparaisonAttributs.Rows.Count - 1;

                ExtendedTextController totalDifference = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
                // Negating turns "player two minus player one" into player one's advantage, so
                // each side shows a positive, green figure where that player is ahead.
                totalDifference.SetText(this.getStringInt( - difference));
                totalDifference.TextColor = GetCouleurFromDifference(-difference);

                var rt2 = totalDifference.transform as RectTransform;
                rt2.anchorMin = new Vector2(0.5f, 0.5f);
                rt2.anchorMax = new Vector2(0.5f, 0.5f);
                rt2.pivot = new Vector2(0.5f, 0.5f);
                rt2.offsetMin = Vector2.zero;
                rt2.offsetMax = Vector2.zero;

                GridElement ge2 = totalDifference.GetComponent<GridElement>();
                ge2.row = indice;
                ge2.column = 1;
                ge2.margin = MarginTypes.MarginEcartControlsSmall;

                totalDifference.transform.SetParent(this.gridComparaisonAttributs.transform, false);

                ExtendedTextController valTotal1 = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
                valTotal1.IsUpper = true;
                valTotal1.SetText(Localisation.GetStringFromResources("COMPARAISON_TOTAL"));

                var rt3 = valTotal1.transform as RectTransform;
                rt3.anchorMin = new Vector2(0.5f, 0.5f);
                rt3.anchorMax = new Vector2(0.5f, 0.5f);
                rt3.pivot = new Vector2(0.5f, 0.5f);
                rt3.offsetMin = Vector2.zero;
                rt3.offsetMax = Vector2.zero;

                GridElement ge3 = valTotal1.GetComponent<GridElement>();
                ge3.row = indice;
                ge3.column = 4;
                ge3.margin = MarginTypes.MarginEcartControlsSmall;

                valTotal1.transform.SetParent(this.gridComparaisonAttributs.transform, false);

                ExtendedTextController totalDifference2 = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
                totalDifference2.SetText(this.getStringInt(difference));
                totalDifference2.TextColor = GetCouleurFromDifference(difference);

                var rt5 = totalDifference2.transform as RectTransform;
                rt5.anchorMin = new Vector2(0.5f, 0.5f);
                rt5.anchorMax = new Vector2(0.5f, 0.5f);
                rt5.pivot = new Vector2(0.5f, 0.5f);
                rt5.offsetMin = Vector2.zero;
                rt5.offsetMax = Vector2.zero;

                GridElement ge5 = totalDifference2.GetComponent<GridElement>();
                ge5.row = indice;
                ge5.column = 7;
                ge5.margin = MarginTypes.MarginEcartControlsSmall;

                totalDifference2.transform.SetParent(this.gridComparaisonAttributs.transform, false);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Ajoute une ligne compteur de l'attribut en commun
        /// </summary>
        private void ajouterLigneComparaisonAttribut(Sprite  sourceImage, string libelleAttribut, int valeurJoueur1, int valeurJoueur2, int indice)
        {
            try
            {
                // Adds one row and places all of its children on it. The indice argument is
                // overwritten with Rows.Count - 1, so placement follows the grid's real row count
                // rather than the caller's counter.
                this.gridComparaisonAttributs.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));
                indice = this.gridComparaisonAttributs.Rows.Count - 1;

                #region Fond du Set

                // The row background is created for this index and parented before the cells.
                GameObject objet = GameController.This.Prefabs.GetRectangleBack(indice, 9);
                objet.transform.SetParent(this.gridComparaisonAttributs.transform, false);

                #endregion

                // Example: 14 for player one and 17 for player two gives a difference of 3. Column
                // 1 shows -3 in red, column 7 shows +3 in green, and the raw values appear in
                // columns 2 and 6.
                int difference = valeurJoueur2 - valeurJoueur1;

                // difference
                #region totalDifference
                ExtendedTextController totalDifference = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
                totalDifference.SetText(getStringInt(-difference));
                totalDifference.TextColor = GetCouleurFromDifference(-difference);

                var rt2 = totalDifference.transform as RectTransform;
                rt2.anchorMin = new Vector2(0.5f, 0.5f);
                rt2.anchorMax = new Vector2(0.5f, 0.5f);
                rt2.pivot = new Vector2(0.5f, 0.5f);
                rt2.offsetMin = Vector2.zero;
                rt2.offsetMax = Vector2.zero;

                GridElement ge2 = totalDifference.GetComponent<GridElement>();
                ge2.row = indice;
                ge2.column = 1;
                ge2.margin = MarginTypes.MarginEcartControlsSmall;

                totalDifference.transform.SetParent(this.gridComparaisonAttributs.transform, false);
                #endregion totalDifference

                #region nomAttribut
                ExtendedTextController valTotal1 = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
                valTotal1.SetText(getStringInt(difference));
                valTotal1.TextColor = GetCouleurFromDifference(difference);

                var rt7 = valTotal1.transform as RectTransform;
                rt7.anchorMin = new Vector2(0.5f, 0.5f);
                rt7.anchorMax = new Vector2(0.5f, 0.5f);
                rt7.pivot = new Vector2(0.5f, 0.5f);
                rt7.offsetMin = Vector2.zero;
                rt7.offsetMax = Vector2.zero;

                GridElement ge7 = valTotal1.GetComponent<GridElement>();
                ge7.row = indice;
                ge7.column = 7;
                ge7.margin = MarginTypes.MarginEcartControlsSmall;

                valTotal1.transform.SetParent(this.gridComparaisonAttributs.transform, false);
                #endregion nomAttribut

                // joueur 1 total
                #region s1Total
                ExtendedTextController s1Total = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
                s1Total.SetText(valeurJoueur1.ToString());
                // The rating colour is derived from the value and the player class's multiplier
                // constant; the same call colours the value in column 6.
                s1Total.TextColor = Couleurs.GetCouleurFromNote(valeurJoueur1, Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES);

                var rt4 = s1Total.transform as RectTransform;
                rt4.anchorMin = new Vector2(0.5f, 0.5f);
                rt4.anchorMax = new Vector2(0.5f, 0.5f);
                rt4.pivot = new Vector2(0.5f, 0.5f);
                rt4.offsetMin = Vector2.zero;
                rt4.offsetMax = Vector2.zero;

                GridElement ge4 = s1Total.GetComponent<GridElement>();
                ge4.row = indice;
                ge4.column = 2;
                ge4.margin = MarginTypes.MarginEcartControlsSmall;

                s1Total.transform.SetParent(this.gridComparaisonAttributs.transform, false);
                #endregion s1Total

                // joueur 2 total
                #region s2Total
                ExtendedTextController s2Total = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
                s2Total.SetText(valeurJoueur2.ToString());
                s2Total.TextColor = Couleurs.GetCouleurFromNote(valeurJoueur2, Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES);

                var rt6 = s2Total.transform as RectTransform;
                rt6.anchorMin = new Vector2(0.5f, 0.5f);
                rt6.anchorMax = new Vector2(0.5f, 0.5f);
                rt6.pivot = new Vector2(0.5f, 0.5f);
                rt6.offsetMin = Vector2.zero;
                rt6.offsetMax = Vector2.zero;

                GridElement ge6 = s2Total.GetComponent<GridElement>();
                ge6.row = indice;
                ge6.column = 6;
                ge6.margin = MarginTypes.MarginEcartControlsSmall;

                s2Total.transform.SetParent(this.gridComparaisonAttributs.transform, false);
                #endregion s2Total

                // icone
                #region icone
                ExtendedImageController iconeTotal1 = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage).GetComponent<ExtendedImageController>();

                // Icons anchor and pivot at the top centre, unlike the text cells, which are
                // centred.
                var rt3 = iconeTotal1.transform as RectTransform;
                rt3.anchorMin = new Vector2(0.5f, 1);
                rt3.anchorMax = new Vector2(0.5f, 1);
                rt3.pivot = new Vector2(0.5f, 1);
                rt3.offsetMin = Vector2.zero;
                rt3.offsetMax = Vector2.zero;

                GridElement ge3 = iconeTotal1.GetComponent<GridElement>();
                ge3.row = indice;
                ge3.column = 3;
                ge3.margin = MarginTypes.MarginEcartControlsSmall;

                // The same sprite texture is shown on both sides of the attribute name, in columns
                // 3 and 5.
                iconeTotal1.SetDefaultSizeLogo(Styles.LogoSize.Normal);
                iconeTotal1.SetPath(sourceImage.texture);

                iconeTotal1.transform.SetParent(this.gridComparaisonAttributs.transform, false);

                #endregion icone

                // nom attribut
                #region TotalAttribut
                ExtendedTextController nomAttribut = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
                nomAttribut.IsUpper = true;
                nomAttribut.SetText(libelleAttribut);

                var rt = nomAttribut.transform as RectTransform;
                rt.anchorMin = new Vector2(0.5f, 0.5f);
                rt.anchorMax = new Vector2(0.5f, 0.5f);
                rt.pivot = new Vector2(0.5f, 0.5f);
                rt.offsetMin = Vector2.zero;
                rt.offsetMax = Vector2.zero;

                GridElement ge = nomAttribut.GetComponent<GridElement>();
                ge.row = indice;
                ge.column = 4;
                ge.margin = MarginTypes.MarginEcartControlsSmall;

                nomAttribut.transform.SetParent(this.gridComparaisonAttributs.transform, false);
                #endregion TotalAttribut

                // icone
                #region iconeAttribut
                ExtendedImageController iconeAttribut = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage).GetComponent<ExtendedImageController>();

                var rt9 = iconeAttribut.transform as RectTransform;
                rt9.anchorMin = new Vector2(0.5f, 1);
                rt9.anchorMax = new Vector2(0.5f, 1);
                rt9.pivot = new Vector2(0.5f, 1);
                rt9.offsetMin = Vector2.zero;
                rt9.offsetMax = Vector2.zero;

                GridElement ge9 = iconeAttribut.GetComponent<GridElement>();
                ge9.row = indice;
                ge9.column = 5;
                ge9.margin = MarginTypes.MarginEcartControlsSmall;

                iconeAttribut.SetDefaultSizeLogo(Styles.LogoSize.Normal);
                iconeAttribut.SetPath(sourceImage.texture);

                iconeAttribut.transform.SetParent(this.gridComparaisonAttributs.transform, false);

                #endregion iconeAttribut
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return;
            }
        }

        #endregion RemplissageTableau

        #region Util

        /// <summary>
        /// Maps the sign of a difference to a colour: 0 gives the normal text colour, a positive
        /// value green and a negative value red. Callers here pass ints widened to double, so the
        /// exact comparison with 0 is reliable for them. It is public and static, so it needs no
        /// instance.
        /// </summary>
        public static Color GetCouleurFromDifference(double difference)
        {
            if (difference == 0)
            {
                return GameController.This.StylesResources.ColorText;
            }
            if (difference > 0)
            {
                return GameController.This.StylesResources.ColorGreen;
            }
            return GameController.This.StylesResources.ColorRed;
        }

        /// <summary>
        /// Adds an explicit plus sign only for positive values. Example: 3 becomes "+3", while 0
        /// and -3 use ToString and give "0" and "-3".
        /// </summary>
        private string getStringInt(int i)
        {
            if (i > 0)
            {
                return "+" + i;
            }
            else
            {
                return i.ToString();
            }
        }

        /// <summary>
        /// Both steps are needed. ClearChildren removes the cell objects, and Rows.Clear resets the
        /// row definitions, so the next header lands on row 0 and indices derived from Rows.Count
        /// start again.
        /// </summary>
        private void resetChamp()
        {
            GameController.This.Prefabs.ClearChildren(this.gridComparaisonAttributs.gameObject);
            this.gridComparaisonAttributs.Rows.Clear();
        }

        #endregion

        /// <summary>
        /// Swaps the ids and the records, then rebuilds in the same order as Init followed by
        /// Remplir. The grid is cleared, the combo box is refilled because its filter depends on
        /// player one, both records are reloaded by id, the headers are filled, and the table and
        /// careers are rebuilt. A side whose id is 0 after the swap keeps its previous header
        /// contents.
        /// </summary>
        public void buttonIntervertirJoueur_Click()
        {
            try
            {
                Joueur swap = this.joueur1;
                int idSwap = this.idJoueur1;

                this.idJoueur1 = this.idJoueur2;
                this.joueur1 = this.joueur2;

                this.idJoueur2 = idSwap;
                this.joueur2 = swap;


                this.resetChamp();
                this.RemplirContextDernierJoueurs(Changer_comparaison);
                // The records are reloaded from the service by the swapped ids, replacing the
                // objects that were just exchanged.
                this.joueur1 = Joueurs_SVC.RechercherJoueurParId(this.idJoueur1);
                if (this.idJoueur1 != 0 && this.joueur1 != null)
                {
                    this.RemplirJoueur1();
                }

                this.joueur2 = Joueurs_SVC.RechercherJoueurParId(this.idJoueur2);
                if (this.idJoueur2 != 0 && this.joueur2 != null)
                {
                    this.RemplirJoueur2();
                }

                this.remplirComparaisonJoueurs();
                this.RemplirCarrieres();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

        /// <summary>
        /// Always reports true, whatever the page shows.
        /// </summary>
        public bool CanBeRemovedFromGridCenter()
        {
            return true;
        }
    
}
