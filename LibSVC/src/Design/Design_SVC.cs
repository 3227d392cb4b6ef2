/*
 * Supplies display helpers for the interface. It picks the largest 4:3 resolution from a fixed
 * list that fits a given area and records it in tailleActuelleCentre. It also builds a background
 * texture tinted with a team's home and away colours, or with default colours. For the background,
 * layered PNGs are loaded from the application's images/design/background folder, both colours are
 * adjusted with EclaircirCouleur and AssombrirCouleur, and the layers are merged in order into one
 * Texture2D. SEUIL_SOMBRE and SEUIL_CLAIR drive both colour adjustments, so changing either shifts
 * how dark or light a tint may end up.
 */
#region using

using LibMETIER.Equipes;
using LibMETIER.Options;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using UnityEngine;
using LibMEMOIRE.Options;
using LibCONSTANTES.Parties;

#endregion

namespace LibSVC.Design
{
    /// <summary>
    /// SVC pour le design ( IHM )
    /// </summary>
    public class Design_SVC
    {
        #region Attributes

        /// <summary>
        /// Last size chosen by RetournerLaResolution43LaPlusProche; it starts at the smallest entry
        /// of _listeResolutions43.
        /// </summary>
        public static System.Windows.Size tailleActuelleCentre = new System.Windows.Size(960, 720);

        public static int HEIGHT = 0;

        public static int WIDTH = 0;

        public static System.Windows.Size dimensionsSouhaitees = new System.Windows.Size(1024, 768);

        public static double HEIGHT_BARRE_HAUT = 0;

        private const string nomClasse = "Design_SVC";

        /// <summary>
        /// Used two ways: as a grey-level floor in EclaircirCouleur and as a per-channel lower
        /// bound on the 0–255 scale in AssombrirCouleur.
        /// </summary>
        private const int SEUIL_SOMBRE = 70;

        /// <summary>
        /// Used two ways: as a grey-level ceiling and as a per-channel upper bound on the 0–255
        /// scale, mirroring SEUIL_SOMBRE.
        /// </summary>
        private const int SEUIL_CLAIR = 200;

        #endregion

        #region Methodes

        /// <summary>
        /// Retourner la resolution 4:3 la plus proche
        /// </summary>
        public static System.Windows.Size RetournerLaResolution43LaPlusProche(double width, double height)
        {
            // The requested size is kept as the result only if the query below throws.
            System.Windows.Size dimensionALaCentre = new System.Windows.Size(width, height);
            try
            {
                // Keeps the sizes that fit inside the area and takes the tallest, then the widest.
                // For 1920x1080 the candidates run up to 1440x1080, which wins. If nothing fits,
                // for example 800x600, FirstOrDefault yields a 0x0 Size, and that value is both
                // stored and returned.
                dimensionALaCentre = _listeResolutions43.Where(u => u.Height <= height && u.Width <= width).OrderByDescending(i => i.Height).ThenByDescending(j => j.Width).FirstOrDefault();

                tailleActuelleCentre = dimensionALaCentre;
            }
            catch (Exception ex)
            {
                // Monitoring
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Design_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RetournerLaResolution43LaPlusProche"));
            }
            return dimensionALaCentre;
        }

        /// <summary>
        /// Returns "_1" when sexe is 1 and an empty string for every other value.
        /// </summary>
        public static string RechercherStringSexe(Byte sexe)
        {
            String chaineSexe = String.Empty;
            if (sexe == 1)
                chaineSexe = "_1";
            return chaineSexe;
        }

        /// <summary>
        /// Cherche un fond en fonction d'une équipe 0 retourne le fond normal
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static Texture2D RechercherFondSelonEquipe(int id_equipe)
        {

            // Je calcule les path
            string path_root_design = System.IO.Path.Combine(Utils.RechercherLePathDeLApplication(), "images/design/background");

            // couleur par defaut
            List<UnityEngine.Color> listeDesCouleurs = new List<UnityEngine.Color>();

            // Default tints, used when id_equipe is 0 or negative.
            UnityEngine.Color colorHome = new UnityEngine.Color(208f / 255f, 214f / 255f, 217f / 255f);
            UnityEngine.Color colorAway = new UnityEngine.Color(26f / 255f, 191f / 255f, 217f / 255f);
            if (id_equipe > 0)
            {
                // Only reached for a positive id; the team's stored ARGB32 colours replace the
                // defaults.
                Equipe eqp = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe);

                colorHome = ColorExtensions.GetColorFromARGB32(eqp.CouleurHome);
                colorAway = ColorExtensions.GetColorFromARGB32(eqp.CouleurAway);
            }

            // Both colours are lightened before comparing them, so the darkening step below works
            // on the adjusted values.
            colorHome = EclaircirCouleur(colorHome);
            colorAway = EclaircirCouleur(colorAway);

            double gris_color_domicile = LibTRANSVERSE.Helper.Couleurs.GetGrisFromColor(colorHome);
            double gris_color_exterieur = LibTRANSVERSE.Helper.Couleurs.GetGrisFromColor(colorAway);
            // Sauvegarder les différences entre les couleurs si elles sont trop proches
            if (gris_color_domicile > SEUIL_CLAIR && gris_color_exterieur > SEUIL_CLAIR)
            {
                if (gris_color_domicile > gris_color_exterieur)
                    colorAway = AssombrirCouleur(colorAway);
                else
                    colorHome = AssombrirCouleur(colorHome);
            }

            // Background sans texture
            var fond = LibTRANSVERSE.Helper.ImageExtensions.LoadImage(System.IO.Path.Combine(path_root_design, "bg-1.png"));
            var fondUS = LibTRANSVERSE.Helper.ImageExtensions.LoadImage(System.IO.Path.Combine(path_root_design, "bg-1-flagUS.png"));

            var couleur1 = LibTRANSVERSE.Helper.ImageExtensions.LoadImage(System.IO.Path.Combine(path_root_design, "bg-2-color1.png"));
            var couleur2 = LibTRANSVERSE.Helper.ImageExtensions.LoadImage(System.IO.Path.Combine(path_root_design, "bg-3-color2.png"));
            var texture = LibTRANSVERSE.Helper.ImageExtensions.LoadImage(System.IO.Path.Combine(path_root_design, "bg-4-texture.png"));

            List<ImageToMerge> listAssemblage = new List<ImageToMerge>();
            // Layer order matters: base image, then the US flag layer for the US version, then the
            // home and away colour layers, then the texture overlay.
            listAssemblage.Add(new ImageToMerge(fond, UnityEngine.Color.white, ColorMergeType.Multiply));

            // The flag layer is loaded for every version but merged only when the current game
            // version is US.
            if (Options_Memoire.VERSION_ACTUELLE_DU_JEU == LibCONSTANTES.Parties.Activations_CONSTANTES.TYPE_VERSION.US)
            {
                listAssemblage.Add(new ImageToMerge(fondUS, UnityEngine.Color.white, ColorMergeType.Multiply));
            }

            listAssemblage.Add(new ImageToMerge(couleur1, colorHome, ColorMergeType.Multiply));
            listAssemblage.Add(new ImageToMerge(couleur2, colorAway, ColorMergeType.Multiply));

            listAssemblage.Add(new ImageToMerge(texture, UnityEngine.Color.white, ColorMergeType.Overlay));

            // Height and width are taken separately as maximums over all layers, so they can come
            // from different images. The list always holds at least four layers, so FirstOrDefault
            // never returns null here.
            var height = listAssemblage.OrderByDescending(u => u.Texture.height).FirstOrDefault().Texture.height;
            var width = listAssemblage.OrderByDescending(u => u.Texture.width).FirstOrDefault().Texture.width;

            Texture2D fondStadeResultat = new Texture2D(width, height);
            // The layers are blended in list order starting at offset (0, 0).
            fondStadeResultat = LibTRANSVERSE.Helper.ImageExtensions.ConstruireImageAPartirDuneColorMatrix(fondStadeResultat, listAssemblage, 0, 0);

            return fondStadeResultat;
        }

        /// <summary>
        /// Eclaircir uen couleur en cas de parasitage
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        private static UnityEngine.Color EclaircirCouleur(UnityEngine.Color color)
        {
            try
            {
                // Counter pour limiter la boucle while
                int counter = 0;
                // Each pass raises every channel below SEUIL_CLAIR by one unit on the 0–255 scale.
                // For example, b = 0.5 (127.5) becomes 128.5/255. A channel already at or above
                // SEUIL_CLAIR bumps counter instead, so the loop stops once the grey level reaches
                // SEUIL_SOMBRE or enough channels have stayed capped for counter to reach 150.
                while (LibTRANSVERSE.Helper.Couleurs.GetGrisFromColor(color) < Design_SVC.SEUIL_SOMBRE && counter < 150)
                {

                    if (color.b * 255f < Design_SVC.SEUIL_CLAIR) color.b = (color.b * 255f + 1f) / 255f; else counter++;
                    if (color.r * 255f < Design_SVC.SEUIL_CLAIR) color.r = (color.r * 255f + 1f) / 255f; else counter++;
                    if (color.g * 255f < Design_SVC.SEUIL_CLAIR) color.g = (color.g * 255f + 1f) / 255f; else counter++;

                }
                // On an exception, the partly lightened colour is returned as it stands.
                return color;
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Design_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EclaircirCouleur"));
                return color;
            }
        }

        /// <summary>
        /// Assombrir la couleur
        /// </summary>
        private static UnityEngine.Color AssombrirCouleur(UnityEngine.Color color)
        {
            try
            {
                // Counter pour limiter la boucle while
                int counter = 0;
                // Mirror of EclaircirCouleur: each pass lowers every channel above SEUIL_SOMBRE by
                // one unit. It stops when the grey level drops to SEUIL_CLAIR or counter, fed by
                // channels already at the floor, reaches 150.
                while (LibTRANSVERSE.Helper.Couleurs.GetGrisFromColor(color) > Design_SVC.SEUIL_CLAIR && counter < 150)
                {

                    if (color.b * 255f > Design_SVC.SEUIL_SOMBRE) color.b = (color.b * 255f - 1f) / 255f; else counter++;
                    if (color.r * 255f > Design_SVC.SEUIL_SOMBRE) color.r = (color.r * 255f - 1f) / 255f; else counter++;
                    if (color.g * 255f > Design_SVC.SEUIL_SOMBRE) color.g = (color.g * 255f - 1f) / 255f; else counter++;

                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Design_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AssombrirCouleur"));
            }
            return color;
        }

        #endregion

        #region Classes static

        /// <summary>
        /// Résolutions 4:3
        /// </summary>
        public static List<System.Windows.Size> _listeResolutions43 = new List<System.Windows.Size>()
        {
            new System.Windows.Size(960d,720d),
            new System.Windows.Size(1024d,768d),
            new System.Windows.Size(1152d,864d),
            new System.Windows.Size(1280d,960d),
            new System.Windows.Size(1400d,1050d),
            new System.Windows.Size(1440d,1080d),
            new System.Windows.Size(1600d,1200d),
            new System.Windows.Size(1792d,1344d),
            new System.Windows.Size(1856d,1392d),
            new System.Windows.Size(1920d,1440d),
        };


        #endregion
    }
}
