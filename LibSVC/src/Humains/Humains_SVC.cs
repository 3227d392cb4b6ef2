/*
 * Builds a round face portrait as a Unity Texture2D by stacking tinted layer images from the
 * application's images/decor/faces folder, picking the men or women subfolder by sex. The player,
 * coach and staff overloads only unpack their fields into the core method. Players get a shirt in
 * their team's home and away colours; coaches and staff get an off-shirt layer. The canvas takes
 * the largest layer width and height and starts fully transparent, then
 * ConstruireImageAPartirDuneColorMatrix merges the collected layers onto it. An exception yields
 * the generic no_photo.bmp picture instead.
 */
using LibCONSTANTES.Humains;
using LibDAO.Humains;
using LibLOCA;
using LibMETIER.Coachs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Joueurs;
using LibSVC.Coachs;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace LibSVC.Humains
{
    public class Humains_SVC
    {
        #region Variables

        private const string nomClasse = "Humains_SVC";

        #endregion

        #region Getters

        public static Texture2D RechercherLaFaceDeLaPersonne(Joueur joueur)
        {
            // Passing true selects the two-colour shirt, tinted with the home and away colours of
            // IdEquipe.
            return RechercherLaFaceDeLaPersonne(joueur.EtatCivil.Sexe, joueur.EtatCivil.IdEquipe, joueur.EtatCivil.Couleur_peau,
                                                         joueur.EtatCivil.CouleurCheveux, joueur.EtatCivil.TypeBarbe, joueur.EtatCivil.TypeCoiffure,
                                                         true);
        }

        public static Texture2D RechercherLaFaceDeLaPersonne(Coach coach)
        {
            // Coaches, like staff below, pass false and therefore get the untinted off-shirt
            // layer.
            return RechercherLaFaceDeLaPersonne(coach.Sexe, coach.EquipeId, coach.CouleurDePeau,
                                                         coach.CouleurCheveux, coach.TypeBarbe, coach.TypeCoiffure,
                                                         false);
        }

        public static Texture2D RechercherLaFaceDeLaPersonne(MembreStaffEquipe staff)
        {
            return RechercherLaFaceDeLaPersonne(staff.Sexe, staff.EquipeId, staff.CouleurDePeau,
                                                         staff.CouleurCheveux, staff.TypeBarbe, staff.TypeCoiffure,
                                                         false);
        }

        public static Texture2D RechercherLaFaceDeLaPersonne(byte sexe, int id_equipe, byte couleur_peau,
                                                                            byte couleur_cheveux, byte type_barbe, byte type_coiffure,
                                                                            bool maillot)
        {
            try
            {
                string repertoire_upload = Path.Combine(Utils.RechercherLePathDeLApplication(), "images/decor/faces");

                // Any sex value other than SEXE_MASCULIN, including 0, falls into the women
                // folder.
                if (sexe == Joueur_CONSTANTES.SEXE_MASCULIN)
                {
                    repertoire_upload = Path.Combine(repertoire_upload, "men");
                }
                else
                {
                    repertoire_upload = Path.Combine(repertoire_upload, "women");
                }

                List<Color> colors = new List<Color>();

                // White is kept when id_equipe is 0 or negative, so a player without a team wears
                // a white shirt.
                Color color_home = Color.white;
                Color color_away = Color.white;

                if (id_equipe > 0)
                {
                    Equipe equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);

                    color_home = equipe.CouleurHome.GetColorFromARGB32();
                    color_away = equipe.CouleurAway.GetColorFromARGB32();
                }

                // Layers are collected in the order they are handed to the merge: background
                // circle, skin, optional beard, optional hair, shirt, then shadow and top circle.
                List<ImageToMerge> images_a_assembler = new List<ImageToMerge>();

                Texture2D texture_circle_bg = ImageExtensions.LoadImage(Path.Combine(repertoire_upload, "circle-bg.png"));
                images_a_assembler.Add(new ImageToMerge(texture_circle_bg, new Color(0.5725f, 0.5725f, 0.5725f, 1), ColorMergeType.TintColor));

                Texture2D texture_skin = ImageExtensions.LoadImage(Path.Combine(repertoire_upload, "skin.png"));
                images_a_assembler.Add(new ImageToMerge(texture_skin, Couleurs_Peau_CONSTANTES.RechercherCouleurFromType(couleur_peau), ColorMergeType.TintColor));

                // Beard type 0 adds no layer, and a non-zero type whose beard-N.png file is
                // missing is skipped without error. The beard is tinted with the hair colour, so
                // beard and hair share one tint.
                if (type_barbe != 0)
                {
                    string fichier = Path.Combine(repertoire_upload, "beard-" + type_barbe + ".png");

                    if (File.Exists(fichier))
                    {
                        Texture2D texture_beard = ImageExtensions.LoadImage(fichier);
                        images_a_assembler.Add(new ImageToMerge(texture_beard, Coiffures_CONSTANTES.RechercherCouleurFromTypeCouleur(couleur_cheveux), ColorMergeType.TintColor));
                    }
                }

                // Unlike the beard, there is no zero check: the hair layer is added only when
                // hair-N.png exists for the given code.
                string nom_fichier_coiffure = Path.Combine(repertoire_upload, "hair-" + type_coiffure + ".png");

                if (File.Exists(nom_fichier_coiffure))
                {
                    Texture2D texture_hair = ImageExtensions.LoadImage(nom_fichier_coiffure);
                    images_a_assembler.Add(new ImageToMerge(texture_hair, Coiffures_CONSTANTES.RechercherCouleurFromTypeCouleur(couleur_cheveux), ColorMergeType.TintColor));
                }

                if (maillot)
                {
                    Texture2D texture_shirt_1 = ImageExtensions.LoadImage(Path.Combine(repertoire_upload, "shirt-color1.png"));
                    Texture2D texture_shirt_2 = ImageExtensions.LoadImage(Path.Combine(repertoire_upload, "shirt-color2.png"));
                    images_a_assembler.Add(new ImageToMerge(texture_shirt_1, color_home, ColorMergeType.TintColor));
                    images_a_assembler.Add(new ImageToMerge(texture_shirt_2, color_away, ColorMergeType.TintColor));
                }
                else
                {
                    Texture2D texture_off_shirt = ImageExtensions.LoadImage(Path.Combine(repertoire_upload, "off-shirt.png"));
                    images_a_assembler.Add(new ImageToMerge(texture_off_shirt, Color.white, ColorMergeType.TintColor));
                }

                // Width and height are maximised separately, so they may come from different
                // layers. The list holds at least three layers at this point, so FirstOrDefault
                // returns an element. Shadow and top circle are appended afterwards and do not
                // count toward the size.
                int height = images_a_assembler.OrderByDescending(u => u.Texture.height).FirstOrDefault().Texture.height;
                int width = images_a_assembler.OrderByDescending(u => u.Texture.width).FirstOrDefault().Texture.width;

                Texture2D image = new Texture2D(width, height);
                // Every pixel is set to white with alpha 0, so areas no layer covers stay
                // transparent.
                Color32 color = new Color32(255, 255, 255, 0);

                Color32[] colorBlocks = image.GetPixels32();

                for (int i = 0; i < colorBlocks.Length; i++)
                {
                    colorBlocks[i] = color;
                }

                image.SetPixels32(colorBlocks);

                // Added after sizing, so these two come after the shirt in the merge order.
                Texture2D texture_shadow = ImageExtensions.LoadImage(Path.Combine(repertoire_upload, "shadow.png"));
                images_a_assembler.Add(new ImageToMerge(texture_shadow, Color.white, ColorMergeType.TintColor));

                Texture2D texture_circle_top = ImageExtensions.LoadImage(Path.Combine(repertoire_upload, "circle-top.png"));
                images_a_assembler.Add(new ImageToMerge(texture_circle_top, Color.white, ColorMergeType.TintColor));

                // Layers are merged onto the transparent canvas with both position arguments at 0.
                image = ImageExtensions.ConstruireImageAPartirDuneColorMatrix(image, images_a_assembler, 0, 0);

                return image;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Humains_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherLaFaceDeLaPersonne"));

                // Any exception above is logged and answered with the fixed no_photo.bmp image, so
                // callers get a fallback texture in place of the face.
                return ImageExtensions.LoadImage(Utils.RechercherLePathDeLApplication() + "/images/photos/no_photo.bmp");
            }
        }

        #endregion
    }
}
