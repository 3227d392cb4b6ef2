/*
 * Drives one round token on a Unity UI canvas: a coloured background, an outline and a text
 * holding its number. The Init overloads set the side, colours, number and size, and
 * AfficherCouleur copies the stored fields onto the three UI references, so those references must
 * be assigned before any Init that refreshes the display. The Maillot and colour setters repaint
 * at once; Nom is only read when the pointer hovers. Pointer handlers show the name tooltip and a
 * hand cursor, and forward presses to ClickEvent when one is set.
 */
using LibCONSTANTES.Systemes;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Prefabs.Plays
{
    /// <summary>
    /// Classe utilisée pour la création d'un objet de type "Pion"
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class PionController : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerEnterHandler
    {
        public Image imageBackground;
        public Outline outline;
        public Text maillot;

        public bool CanClickOnIt;

        /// <summary>
        /// Sert à savoir si le pion est à domicile, 
        /// si number = une rééelle valeur, alors c'est un pion
        /// </summary>
        private String _numero_maillot;
        private Color couleur1;
        private Color couleur2;
        /// <summary>
        /// Init(int) also treats -1 as a special case, which gets a smaller orange token.
        /// </summary>
        private int _home; //indique 0 : off, 1 : home, 2 : extérieur
        private String _nom;
        /// <summary>
        /// Last size passed to SetSize, in pixels. Init(int) sets sizeDelta directly, so it updates
        /// this only when home is -1.
        /// </summary>
        public double Largeur;
        public ClickEventHyperlink ClickEvent;

        /// <summary>
        /// 1.1 layout units converted to pixels by the shared constants helper; Init(int)
        /// recomputes it.
        /// </summary>
        private double tailleHauteur=LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetValeurEnPixels(1.1);
        /// <summary>
        /// Resets only the number and name to empty; colours, side and display are left untouched.
        /// </summary>
        public void Init()
        {
            try
            {
                _numero_maillot = string.Empty;
                _nom = string.Empty ;
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// initie les informations du joueurs
        /// </summary>
        /// <param name="home"> domicile/exterieur = 1-2</param>
        public void Init(int home)
        {
            // Shown as "0" on the token by the AfficherCouleur call below.
            _numero_maillot = "0";
            _home = home;
            _nom = string.Empty ;
            couleur1 = Color.black;
            couleur2 = Color.white;

            // Repaints before sizing, so imageBackground, outline and maillot must already be
            // wired.
            AfficherCouleur();
            //recuperation de la taille en variable 
            tailleHauteur=LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetValeurEnPixels(1.1);
            
            
            (this.transform as RectTransform).sizeDelta = new Vector2(Convert.ToSingle(LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetValeurEnPixels(1.1)), Convert.ToSingle(LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetValeurEnPixels(1.1)));

            // For -1 the token shrinks to 0.7 units and its background is overwritten after
            // AfficherCouleur, replacing the black set above.
            if (home == -1)
            {
                SetSize(LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetValeurEnPixels(0.7));
                // Unity colours take 0 to 1 floats, so each 0 to 255 channel is divided by 255,
                // for example 106/255 ≈ 0.416.
                imageBackground.color = new Color(255f / 255f, 106f / 255f, 0f / 255f);
            }
        }

        /// <summary>
        /// initie les informations du joueurs
        /// </summary>
        /// <param name="num_maillot"> numero de maillot</param>
        /// <param name="c1"> couleur du maillot</param>
        /// <param name="c2"> couleur du numéro</param>
        /// <param name="home"> domicile/exterieur = 1-2</param>
        public void Init(int home, Color c1, Color c2, String num_maillot, String nom, int id_joueur)
        {
            IdJoueur = id_joueur;
            _numero_maillot = num_maillot;
            _home = home;
            couleur1 = c1;
            couleur2 = c2;

            // Standard 1.1-unit size, which also records Largeur.
            SetSize(LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetValeurEnPixels(1.1));
            // Reassigns the same fields and adds the name, then repaints once.
            SetInformations(c1, c2, num_maillot, nom, id_joueur);
        }

        /// <summary>
        /// met à jour les informations dispo
        /// </summary>
        /// <param name="c1">couleur du maillot</param>
        /// <param name="c2">couleur du numéro</param>
        /// <param name="num_maillot">le numéro</param>
        public void SetInformations(Color c1, Color c2, String num_maillot, String nom, int id_joueur)
        {
            couleur1 = c1;
            couleur2 = c2;
            _numero_maillot = num_maillot;
            _nom = nom;
            IdJoueur = id_joueur;

            AfficherCouleur();
        }

        /// <summary>
        /// Ajuste la taille
        /// </summary>
        /// <param name="size">la taille</param>
        public void SetSize(double size)
        {
            // The token is kept square: the same pixel value feeds width and height.
            Largeur = size;
            (this.transform as RectTransform).sizeDelta = new Vector2(Convert.ToSingle(size), Convert.ToSingle(size));
        }

        /// <summary>
        /// rafraichit les couleurs
        /// </summary>
        private void AfficherCouleur()
        {
            // Number text and outline share couleur2, while the background uses couleur1.
            this.maillot.color = couleur2;
            this.outline.effectColor = couleur2;
            this.imageBackground.color = couleur1;
            // The number must not be null, since ToString on a null string throws.
            this.maillot.text = _numero_maillot.ToString();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Passes the token's rect, the token itself and a fixed 0 to whatever the owner
            // registered.
            if (ClickEvent != null)
                this.ClickEvent(this.transform as RectTransform, this, 0);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // The tooltip appears only for a non-empty name, offset by 15.
            if (Nom != null && Nom.Length > 0)
            {
                GameController.This.ShowTooltip(Nom, this.transform as RectTransform, 15);
            }

            // The hand cursor follows ClickEvent being set, not CanClickOnIt.
            if (ClickEvent != null)
                GameController.This.StylesResources.SetCursor(CursorState.Hand);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // Mirrors the enter conditions so that the tooltip and cursor are undone only when
            // they were shown.
            if (Nom != null && Nom.Length > 0)
            {
                GameController.This.HideTooltip(true);
            }

            if (ClickEvent != null)
            GameController.This.StylesResources.SetDefaultCursor();
        }

        #region Champs

        /// <summary>
        /// Each setter in this region except Nom repaints the token right away.
        /// </summary>
        public string Maillot
        {
            get { return _numero_maillot; }
            set
            {
                _numero_maillot = value;
                AfficherCouleur();
            }
        }

        public Color Couleur1
        {
            get { return couleur1; }
            set
            {
                couleur1 = value;
                AfficherCouleur();
            }
        }

        public Color Couleur2
        {
            get { return couleur2; }
            set
            {
                couleur2 = value;
                AfficherCouleur();
            }
        }

        /// <summary>
        /// Setting the name repaints nothing; it is used only by the hover handlers.
        /// </summary>
        public string Nom
        {
            get { return _nom; }
            set
            {
                _nom = value;
            }
        }

        public int IdJoueur { get; set; }
        #endregion
    }
}
