/*
 * A WPF editor for a person's face avatar, with a static helper that draws that face for players,
 * coaches and staff members. The constructor loads the allowed beard, hair colour, skin colour and
 * hairstyle values. The previous and next buttons move the chosen value through those lists by
 * index. After each move, a label method resets the button states and the "#nb" label, and
 * RafraichirAvatar redraws the photo. The drawing layers PNG pieces from the executable's
 * images\decor\faces folder, each paired with a tint colour, and falls back to no_photo.bmp on any
 * error. The four public setters and RafraichirLesTypesDeCoiffuresEtDeBarbe let a host form push
 * values in and get the same label-then-photo refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using LibMETIER.Humains;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;
using System.Drawing.Imaging;
using DataEditor.SVC;
using LibMETIER.Coachs;
using LibMETIER.Joueurs;
using LibMETIER.Equipes.Staffs;
using DataEditor.SVC.PaysSVC;

namespace DataEditor.IHM
{
    /// <summary>
    /// Logique d'interaction pour Editeur_Avatar_UC.xaml
    /// </summary>
    public partial class Editeur_Avatar_UC : UserControl
    {
        /// <summary>
        /// Constantes
        /// </summary>
        private const string nomClasse = "Editeur_Avatar_UC";

        /// <summary>
        /// Attributs
        /// </summary>
        private byte _typeCoiffureChoisie;
        /// <summary>
        /// Skin starts at COULEUR_METISSE (20), while every other selection starts at 0.
        /// </summary>
        private byte _couleurPeauChoisie = COULEUR_METISSE;
        private byte _couleurCheveuxChoisie;
        private byte _typeBarbeChoisie = 0;
        /// <summary>
        /// These lists hold the allowed ids, and navigation walks them by index. The `_...Choisie`
        /// fields store the id itself, not its position, so a label refresh has to search the list
        /// with FindIndex each time.
        /// </summary>
        private System.Collections.Generic.List<Coiffure> _coiffuresPossibles;
        private System.Collections.Generic.List<byte> _barbesPossibles;
        private System.Collections.Generic.List<byte> _couleursDePeauPossibles;
        private System.Collections.Generic.List<byte> _couleursCheveuxPossibles;
        /// <summary>
        /// 0 is treated as male (men folder, beard allowed) and 1 as female. The hairstyle list is
        /// loaded for the current value.
        /// </summary>
        private byte _sexe = 0;

        /// <summary>
        /// Constructeur
        /// </summary>
        public Editeur_Avatar_UC()
        {
            // A failure while loading a list or refreshing a label is logged and swallowed, so the
            // control still appears, with whatever fields were set before the failure.
            try
            {
                this.InitializeComponent();

                // The lists must be loaded before the label refreshes below, because each refresh
                // looks up the current id in its list.
                _barbesPossibles = LibSVC.Humains.Coiffures_SVC.RechercherToutesLesBarbes();
                _couleursCheveuxPossibles = LibSVC.Humains.Coiffures_SVC.RechercherToutesLesCouleursDeCheveux();
                _couleursDePeauPossibles = LibSVC.Humains.Couleurs_Peau_SVC.RecherchertToutesLesCouleursDePeau();
                _coiffuresPossibles = LibSVC.Humains.Coiffures_SVC.RechercherToutesLesCoiffures(_sexe);

                // The constructor refreshes labels only and never calls RafraichirAvatar. The
                // photo stays as the XAML defines it until a selection changes or a host calls a
                // refresh.
                this.RafraichirLabelBarbe();
                this.RafraichirLabelCouleurPeau();
                this.RafraichirLabelCouleurCheveux();
                this.RafraichirLabelTypeCoiffure();

            } catch (Exception ex) { LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor")); }
        }

        /// <summary>
        /// Rafraichir les types de coiffures possibles suivant le sexe
        /// </summary>
        /// <param name="sexe"></param>
        public void RafraichirLesTypesDeCoiffuresEtDeBarbe(byte sexe)
        {
            try
            {
                // The hairstyle list is reloaded only when the sex actually changes, and the
                // choice resets to the first entry, since the old id may not exist in the other
                // sex's list. If the new list is empty, indexing [0] throws and the exception is
                // logged. _sexe is then left unchanged, so the next call tries the reload again.
                if (sexe != _sexe)
                {
                    _coiffuresPossibles = LibSVC.Humains.Coiffures_SVC.RechercherToutesLesCoiffures(sexe);
                    _typeCoiffureChoisie = _coiffuresPossibles[0].TypeCoiffure;
                    RafraichirLabelTypeCoiffure();
                    // _sexe is set here so that the RafraichirAvatar call at the end of the method
                    // draws with the new sex.
                    _sexe = sexe;
                }

                // Sex 0 re-enables the beard controls. Sex 1 forces beard 0 (no beard layer) and
                // disables them. Any other value leaves the beard state as it is.
                switch (sexe)
                {
                    case 0:
                        this.grid_barbe.IsEnabled = true;
                        break;
                    case 1:
                        this._typeBarbeChoisie = 0;
                        RafraichirLabelBarbe();
                        this.grid_barbe.IsEnabled = false;
                        break;
                    default:
                        break;
                }


                // The photo is redrawn even when the sex did not change, so a call with the same
                // value still refreshes the avatar.
                this.RafraichirAvatar();
            }
            catch (Exception ex) { LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RafraichirLesTypesDeCoiffuresEtDeBarbe")); }
        }

        /// <summary>
        /// Recharger la photo de l'avatar suivant les nouveautés
        /// </summary>
        public void RafraichirAvatar()
        {
            try
            {
                // The editor preview passes team id 0, so no team is looked up, and maillot false,
                // so the plain off-shirt layer is drawn instead of team colours.
                this.photo.Source = RechercherLaFaceDeLaPersonne(_sexe, 0, _couleurPeauChoisie, _couleurCheveuxChoisie, _typeBarbeChoisie, _typeCoiffureChoisie, false);

            }
            catch (Exception ex) { LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RafraichirAvatar")); }
        }

        /// <summary>
        /// Sélectionner le type de barbe précédent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bouton_previous_barbe_Click(object sender, RoutedEventArgs e)
        {
            // FindIndex returns -1 when the current id is not in the list, which gives -2, so the
            // guard rejects it and nothing changes. Example: list {0,1,2} with current 2 gives
            // index 1, so beard id 1 is selected.
            int position = this._barbesPossibles.FindIndex(u => u == this._typeBarbeChoisie) - 1;
            if (position >= 0 && position < this._barbesPossibles.Count)
                this._typeBarbeChoisie = this._barbesPossibles[position];

            this.RafraichirLabelBarbe();
            this.RafraichirAvatar();
        }

        /// <summary>
        /// Sélectionner le type de barbe suivant
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bouton_next_barbe_Click(object sender, RoutedEventArgs e)
        {
            // If the current id is not in the list, -1 + 1 = 0 and the first entry is selected. At
            // the last entry the index equals Count and is rejected.
            int position = this._barbesPossibles.FindIndex(u => u == this._typeBarbeChoisie) + 1;
            if (position >= 0 && position < this._barbesPossibles.Count)
                this._typeBarbeChoisie = this._barbesPossibles[position];

            this.RafraichirLabelBarbe();
            this.RafraichirAvatar();
        }

        /// <summary>
        /// Rafraîchissement du choix du type de barbe
        /// </summary>
        private void RafraichirLabelBarbe()
        {
            try
            {
                // With 3 beards and the current one at index 2: previous is enabled, next is
                // disabled, and "#nb" becomes 3. If the id is not found (-1), previous is
                // disabled, next is enabled for any non-empty list, and the label shows 0.
                int position = this._barbesPossibles.FindIndex(u => u == this._typeBarbeChoisie);
                if (position - 1 < 0)
                    this.bouton_previous_barbe.IsEnabled = false;
                else
                    this.bouton_previous_barbe.IsEnabled = true;

                if (position + 1 < this._barbesPossibles.Count)
                    this.bouton_next_barbe.IsEnabled = true;
                else
                    this.bouton_next_barbe.IsEnabled = false;

                // The localized string comes from MainWindow.RM and must contain "#nb". It is
                // replaced by the 1-based position, not by the beard id.
                this.label_type_barbe.Text = MainWindow.RM.GetString("HUMAIN_BARBE").Replace("#nb", (position + 1).ToString());
            }
            catch (Exception ex) { LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RafraichirLabelBarbe")); }
        }

        /// <summary>
        /// Sélectionner le type de coiffure précédent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bouton_previous_type_coiffure_Click(object sender, RoutedEventArgs e)
        {
            // Hairstyles are Coiffure objects matched on their TypeCoiffure byte, and only that
            // byte is stored as the choice.
            int position = this._coiffuresPossibles.FindIndex(u => u.TypeCoiffure == this._typeCoiffureChoisie) - 1;
            if (position >= 0 && position < this._coiffuresPossibles.Count)
                this._typeCoiffureChoisie = this._coiffuresPossibles[position].TypeCoiffure;

            this.RafraichirLabelTypeCoiffure();
            this.RafraichirAvatar();
        }

        /// <summary>
        /// Sélectionner le type de coiffure suivant
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bouton_next_type_coiffure_Click(object sender, RoutedEventArgs e)
        {
            // Same stepping rule as the beard: an id that is not in the list jumps to the first
            // hairstyle.
            int position = this._coiffuresPossibles.FindIndex(u => u.TypeCoiffure == this._typeCoiffureChoisie) + 1;
            if (position >= 0 && position < this._coiffuresPossibles.Count)
                this._typeCoiffureChoisie = this._coiffuresPossibles[position].TypeCoiffure;

            this.RafraichirLabelTypeCoiffure();
            this.RafraichirAvatar();
        }

        /// <summary>
        /// Rafraîchissement du choix du type de coiffure
        /// </summary>
        private void RafraichirLabelTypeCoiffure()
        {
            try
            {
                // Button enabling and the 1-based label follow the same rule as
                // RafraichirLabelBarbe, applied to the Coiffure list.
                int position = this._coiffuresPossibles.FindIndex(u => u.TypeCoiffure == this._typeCoiffureChoisie);
                if (position - 1 < 0)
                    this.bouton_previous_type_coiffure.IsEnabled = false;
                else
                    this.bouton_previous_type_coiffure.IsEnabled = true;

                if (position + 1 < this._coiffuresPossibles.Count)
                    this.bouton_next_type_coiffure.IsEnabled = true;
                else
                    this.bouton_next_type_coiffure.IsEnabled = false;

                this.label_type_coiffure.Text = MainWindow.RM.GetString("HUMAIN_COIFFURE").Replace("#nb", (position + 1).ToString());
            }
            catch (Exception ex) { LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RafraichirLabelTypeCoiffure")); }
        }

        /// <summary>
        /// Sélectionner la couleur de peau précédente
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bouton_previous_couleur_peau_Click(object sender, RoutedEventArgs e)
        {
            // Skin ids are spaced by 10 (0 to 60), but stepping still moves by list index, so
            // previous goes to the preceding id in the list, whatever its value.
            int position = this._couleursDePeauPossibles.FindIndex(u => u == this._couleurPeauChoisie) - 1;
            if (position >= 0 && position < this._couleursDePeauPossibles.Count)
                this._couleurPeauChoisie = this._couleursDePeauPossibles[position];

            this.RafraichirLabelCouleurPeau();
            this.RafraichirAvatar();
        }

        /// <summary>
        /// Sélectionner la couleur de peau suivante
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bouton_next_couleur_peau_Click(object sender, RoutedEventArgs e)
        {
            // Starting from the default 20, next selects whichever id follows 20 in the loaded
            // list, and the first entry if 20 is absent.
            int position = this._couleursDePeauPossibles.FindIndex(u => u == this._couleurPeauChoisie) + 1;
            if (position >= 0 && position < this._couleursDePeauPossibles.Count)
                this._couleurPeauChoisie = this._couleursDePeauPossibles[position];

            this.RafraichirLabelCouleurPeau();
            this.RafraichirAvatar();
        }

        /// <summary>
        /// Rafraîchissement du choix de la couleur de peau
        /// </summary>
        private void RafraichirLabelCouleurPeau()
        {
            try
            {
                // Same enable and label rule as the beard, applied to the skin-colour list.
                int position = this._couleursDePeauPossibles.FindIndex(u => u == this._couleurPeauChoisie);
                if (position - 1 < 0)
                    this.bouton_previous_couleur_peau.IsEnabled = false;
                else
                    this.bouton_previous_couleur_peau.IsEnabled = true;

                if (position + 1 < this._couleursDePeauPossibles.Count)
                    this.bouton_next_couleur_peau.IsEnabled = true;
                else
                    this.bouton_next_couleur_peau.IsEnabled = false;

                this.label_couleur_peau.Text = MainWindow.RM.GetString("HUMAIN_COULEUR_PEAU").Replace("#nb", (position + 1).ToString());
            }
            catch (Exception ex) { LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RafraichirLabelCouleurPeau")); }
        }

        /// <summary>
        /// Sélectionner la couleur de cheveux précédente
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bouton_previous_couleur_cheveux_Click(object sender, RoutedEventArgs e)
        {
            // Hair colour ids are the keys used by RechercherCouleurCoiffureFromTypeCouleur, and
            // the beard layer reuses the same colour.
            int position = this._couleursCheveuxPossibles.FindIndex(u => u == this._couleurCheveuxChoisie) - 1;
            if (position >= 0 && position < this._couleursCheveuxPossibles.Count)
                this._couleurCheveuxChoisie = this._couleursCheveuxPossibles[position];

            this.RafraichirLabelCouleurCheveux();
            this.RafraichirAvatar();
        }

        /// <summary>
        /// Sélectionner la couleur de cheveux suivante
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bouton_next_couleur_cheveux_Click(object sender, RoutedEventArgs e)
        {
            // Same stepping rule: an id that is not in the list jumps to the first hair colour.
            int position = this._couleursCheveuxPossibles.FindIndex(u => u == this._couleurCheveuxChoisie) + 1;
            if (position >= 0 && position < this._couleursCheveuxPossibles.Count)
                this._couleurCheveuxChoisie = this._couleursCheveuxPossibles[position];

            this.RafraichirLabelCouleurCheveux();
            this.RafraichirAvatar();
        }

        /// <summary>
        /// Rafraîchissement du choix de la couleur de cheveux
        /// </summary>
        private void RafraichirLabelCouleurCheveux()
        {
            try
            {
                // Same enable and label rule as the beard, applied to the hair-colour list.
                int position = this._couleursCheveuxPossibles.FindIndex(u => u == this._couleurCheveuxChoisie);
                if (position - 1 < 0)
                    this.bouton_previous_couleur_cheveux.IsEnabled = false;
                else
                    this.bouton_previous_couleur_cheveux.IsEnabled = true;

                if (position + 1 < this._couleursCheveuxPossibles.Count)
                    this.bouton_next_couleur_cheveux.IsEnabled = true;
                else
                    this.bouton_next_couleur_cheveux.IsEnabled = false;

                this.label_couleur_cheveux.Text = MainWindow.RM.GetString("HUMAIN_COULEUR_CHEVEUX").Replace("#nb", (position + 1).ToString());
            }
            catch (Exception ex) { LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RafraichirLabelCouleurCheveux")); }
        }

        /// <summary>
        /// Accesseurs/Mutateurs
        /// </summary>
        public byte TypeCoiffureChoisie
        {
            // None of these setters checks the value against its list. An id that is not in the
            // list leaves FindIndex at -1, so the label shows 0 and previous is disabled. Each
            // setter refreshes its label before the photo.
            get { return _typeCoiffureChoisie; }
            set { _typeCoiffureChoisie = value; RafraichirLabelTypeCoiffure(); RafraichirAvatar(); }
        }
        public byte CouleurCheveuxChoisie
        {
            get { return _couleurCheveuxChoisie; }
            set { _couleurCheveuxChoisie = value; RafraichirLabelCouleurCheveux(); RafraichirAvatar(); }
        }
        public byte CouleurPeauChoisie
        {
            get { return _couleurPeauChoisie; }
            set { _couleurPeauChoisie = value; RafraichirLabelCouleurPeau(); RafraichirAvatar(); }
        }
        public byte TypeBarbeChoisie
        {
            get { return _typeBarbeChoisie; }
            set { _typeBarbeChoisie = value; RafraichirLabelBarbe(); RafraichirAvatar(); }
        }

        /// <summary>
        /// Constantes
        /// </summary>
        public const byte COULEUR_BLANC = 0;
        /// <summary>
        /// These are skin ids matched in RechercherCouleurPeauFromType. Any byte outside these
        /// seven falls through to black.
        /// </summary>
        public const byte COULEUR_BRONZE = 10;
        public const byte COULEUR_METISSE = 20;
        public const byte COULEUR_MARRON = 30;
        public const byte COULEUR_MARRON_FONCE = 40;
        public const byte COULEUR_NOIR = 50;
        public const byte COULEUR_ASIATIQUE = 60;

        /// <summary>
        /// Retourner la photo de la personne
        /// </summary>
        /// <param name="joueur"></param>
        /// <returns></returns>
        public static BitmapImage RechercherLaFaceDeLaPersonne(LibMETIER.Joueurs.Joueur joueur)
        {
            // The player overload is the only one that passes maillot true, so only players get
            // the two shirt layers tinted with their team's home and away colours.
            return RechercherLaFaceDeLaPersonne(joueur.EtatCivil.Sexe,
                joueur.EtatCivil.IdEquipe,
                joueur.EtatCivil.Couleur_peau,
                joueur.EtatCivil.CouleurCheveux,
                joueur.EtatCivil.TypeBarbe,
                joueur.EtatCivil.TypeCoiffure,
                true);
        }

        /// <summary>
        /// Retourner la photo du coach
        /// </summary>
        /// <param name="coach"></param>
        /// <returns></returns>
        public static BitmapImage RechercherLaFaceDeLaPersonne(Coach coach)
        {
            // Coaches get the off-shirt layer. Their EquipeId is still passed, so a positive id
            // still triggers a team lookup, whose colours are not used on this path.
            return RechercherLaFaceDeLaPersonne(coach.Sexe,
                coach.EquipeId,
                coach.CouleurDePeau,
                coach.CouleurCheveux,
                coach.TypeBarbe,
                coach.TypeCoiffure,
                false);
        }

        /// <summary>
        /// Retourner la photo du membre du staff
        /// </summary>
        /// <param name="staff"></param>
        /// <returns></returns>
        public static BitmapImage RechercherLaFaceDeLaPersonne(MembreStaffEquipe staff)
        {
            return RechercherLaFaceDeLaPersonne(staff.Sexe,
                staff.EquipeId,
                staff.CouleurDePeau,
                staff.CouleurCheveux,
                staff.TypeBarbe,
                staff.TypeCoiffure,
                false);
        }

        /// <summary>
        /// Retourner la photo de la personne
        /// </summary>
        /// <returns></returns>
        public static BitmapImage RechercherLaFaceDeLaPersonne(byte sexe, int id_equipe, byte couleur_peau, byte couleur_cheveux, byte type_barbe, byte type_coiffure, bool maillot)
        {
            // The face is built as a stack of layers: background circle, skin, optional beard,
            // optional hair, shirt (team colours or plain), shadow, top circle. Each layer has its
            // own tint colour, and the whole stack is drawn onto one bitmap.
            string path_base;
            try
            {
                // Example: sexe 0 gives <exe folder>\images\decor\faces\men\. Every non-zero sexe
                // uses the women folder.
                path_base = RechercherPathApplication() + @"\images\decor\faces\";

                // Choix du sexe
                if (sexe == 0)
                    path_base += "men" + @"\";
                else
                    path_base += "women" + @"\";

                // couleurs runs parallel to images: the colour at index i tints the image at index
                // i. Every images.Add below is paired with a couleurs.Add, and any new layer has
                // to keep that pairing.
                System.Collections.Generic.List<Color> couleurs = new System.Collections.Generic.List<Color>();

                Color couleur_home = Color.White;
                Color couleur_away = Color.White;
                // CouleurHome and CouleurAway are packed 32-bit ARGB ints. A team id of 0 or less
                // keeps both shirt colours white.
                if (id_equipe > 0)
                {
                    LibMETIER.Equipes.Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe);
                    couleur_home = Color.FromArgb(equipe.CouleurHome);
                    couleur_away = Color.FromArgb(equipe.CouleurAway);
                }

                System.Collections.Generic.List<Bitmap> images = new System.Collections.Generic.List<Bitmap>();

                // circle-bg, skin, the shirt files, shadow and circle-top are required. A missing
                // file makes the Bitmap constructor throw, which the catch below turns into the
                // no_photo image.
                Bitmap circle_bg = new Bitmap(path_base + "circle-bg.png");
                images.Add(circle_bg);
                couleurs.Add(Color.FromArgb(255, 146, 146, 146));

                Bitmap skin = new Bitmap(path_base + "skin.png");
                images.Add(skin);
                couleurs.Add(RechercherCouleurPeauFromType(couleur_peau).ConvertMediaToDrawingColor());

                // Beard 0 means no beard layer. Otherwise, for example beard 3, beard-3.png is
                // added if it exists, tinted with the hair colour.
                if (type_barbe != 0)
                {
                    string path_barbe = path_base + @"beard-" + type_barbe + ".png";
                    if (File.Exists(path_barbe))
                    {
                        Bitmap barbe = new Bitmap(path_barbe);
                        images.Add(barbe);
                        couleurs.Add(RechercherCouleurCoiffureFromTypeCouleur(couleur_cheveux).ConvertMediaToDrawingColor());
                    }
                }
                // Hair is optional: if hair-<type>.png is missing, the face is drawn without a
                // hair layer and no error is raised.
                string path_cheveux = path_base + @"hair-" + type_coiffure + ".png";
                if (File.Exists(path_cheveux))
                {
                    Bitmap cheveux = new Bitmap(path_cheveux);
                    images.Add(cheveux);
                    couleurs.Add(RechercherCouleurCoiffureFromTypeCouleur(couleur_cheveux).ConvertMediaToDrawingColor());
                }

                // Two shirt layers are tinted separately, one with the home colour and one with
                // the away colour.
                if (maillot)
                {
                    Bitmap shirt1 = new Bitmap(path_base + "shirt-color1.png");
                    Bitmap shirt2 = new Bitmap(path_base + "shirt-color2.png");

                    images.Add(shirt1);
                    couleurs.Add(couleur_home);

                    images.Add(shirt2);
                    couleurs.Add(couleur_away);
                }
                else
                {
                    string path_off_shirt = path_base + "off-shirt.png";
                    Bitmap off_shirt = new Bitmap(path_off_shirt);

                    images.Add(off_shirt);
                    couleurs.Add(Color.White);
                }
                
                // The canvas takes the largest height and the largest width among the layers added
                // so far, which may come from different images. The shadow and top circle are
                // added afterwards, so they do not affect the canvas size.
                int height = images.OrderByDescending(u => u.Height).FirstOrDefault().Height;
                int width = images.OrderByDescending(u => u.Width).FirstOrDefault().Width;

                Bitmap res = new Bitmap(width, height);

                string path_shadow = path_base + "shadow.png";
                Bitmap shadow = new Bitmap(path_shadow);
                images.Add(shadow);
                couleurs.Add(Color.White);

                string path_circle_top = path_base + "circle-top.png";
                Bitmap circle_top = new Bitmap(path_circle_top);
                images.Add(circle_top);
                couleurs.Add(Color.White);

                // The layers are passed in the order they were added, from circle-bg to
                // circle-top, with offset 0,0. The result is converted to a WPF BitmapImage.
                res = BitmapExtensions.ConstruireImageAPartirDuneColorMatrix(res, images, couleurs, 0, 0);
                return res.TransformerImageEnBitmapImage();

            }
            catch (Exception ex)
            {
                // This method is static, so the log uses nomClasse instead of GetType(). The
                // fallback image is read from a different application-path helper than
                // RechercherPathApplication.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLaFaceDeLaPersonne"));
                return BitmapExtensions.GetBitmapImageFromPath(System.IO.Path.Combine(LibTRANSVERSE.Helper.Utils.RechercherLePathDeLApplication(), "images/photos/no_photo.bmp"));
            }
        }

        /// <summary>
        /// Unlisted ids keep the initial black. Example: 25 falls between COULEUR_METISSE and
        /// COULEUR_MARRON and returns black.
        /// </summary>
        public static System.Windows.Media.Color RechercherCouleurPeauFromType(byte type)
        {
            System.Windows.Media.Color c = System.Windows.Media.Colors.Black;
            switch (type)
            {
                case COULEUR_BLANC :
                    c = System.Windows.Media.Color.FromArgb(255, 221, 201, 171);
                    break;
                case COULEUR_BRONZE :
                    c = System.Windows.Media.Color.FromArgb(255, 234, 199, 148);
                    break;
                case COULEUR_METISSE :
                    c = System.Windows.Media.Color.FromArgb(255, 190, 157, 107);
                    break;
                case COULEUR_MARRON :
                    c = System.Windows.Media.Color.FromArgb(255, 143, 113, 70);
                    break;
                case COULEUR_MARRON_FONCE :
                    c = System.Windows.Media.Color.FromArgb(255, 99, 71, 30);
                    break;
                case COULEUR_NOIR :
                    c = System.Windows.Media.Color.FromArgb(255, 71, 57, 37);
                    break;
                case COULEUR_ASIATIQUE :
                    c = System.Windows.Media.Color.FromArgb(255, 234, 199, 148);
                    break;
            }
            return c;
        }

        /// <summary>
        /// default shares the case-0 branch, so any id above 6 gets the same near-black (39,37,37).
        /// The initial Colors.Black is therefore always overwritten.
        /// </summary>
        public static System.Windows.Media.Color RechercherCouleurCoiffureFromTypeCouleur(byte type_couleur)
        {
            System.Windows.Media.Color c = System.Windows.Media.Colors.Black;
            switch (type_couleur)
            {
                case 0 :
                default :
                    c = System.Windows.Media.Color.FromArgb(255, 39, 37, 37);
                    break;
                case 1 :
                    c = System.Windows.Media.Color.FromArgb(255, 57, 45, 28);
                    break;
                case 2 :
                    c = System.Windows.Media.Color.FromArgb(255, 127, 92, 41);
                    break;
                case 3 :
                    c = System.Windows.Media.Color.FromArgb(255, 208, 166, 0);
                    break;
                case 4 :
                    c = System.Windows.Media.Color.FromArgb(255, 172, 93, 0);
                    break;
                case 5 :
                    c = System.Windows.Media.Color.FromArgb(255, 116, 116, 116);
                    break;
                case 6 :
                    c = System.Windows.Media.Color.FromArgb(255, 233, 221, 205);
                    break;
            }
            return c;
        }

        private static string RechercherPathApplication()
        {
            // Returns the folder holding the executing assembly's file, which the face image paths
            // are built from.
            return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        }
    }

}
