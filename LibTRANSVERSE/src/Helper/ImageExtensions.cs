/*
 * Provides texture helpers built on Unity: loading from disk, fitting sizes, comparing pixels and
 * compositing tinted layers. ConstruireImageAPartirDuneColorMatrix combines each layer's pixels
 * into a copy of the base pixels through Fusionner, which picks multiply, overlay or alpha-over
 * blending; Superposer does the overlay for one channel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LibTRANSVERSE.Classes;
using UnityEngine;

namespace LibTRANSVERSE.Helper
{
    public static class ImageExtensions
    {
        //un fichier absent donne une image vide
        public static Texture2D LoadImage(this string chemin)
        {
            // LoadImage replaces this 2x2 texture with the decoded size when the file exists;
            // otherwise the placeholder is returned.
            Texture2D image = new Texture2D(2, 2);
            if (File.Exists(chemin))
                image.LoadImage(File.ReadAllBytes(chemin));
            return image;
        }

        //taille qui tient dans la zone voulue en gardant les proportions de l'image
        public static Vector2 GetBestRatioForImage(float largeur, float hauteur, float largeurVoulue, float hauteurVoulue)
        {
            // The smaller scale factor wins so that both sides fit. Example: 400x200 into 100x100
            // gives min(0.25, 0.5) = 0.25, so the result is 100x50.
            float ratio = Math.Min(largeurVoulue / largeur, hauteurVoulue / hauteur);
            return new Vector2(largeur * ratio, hauteur * ratio);
        }

        public static bool IsEqual(this Texture2D image, Texture2D autre)
        {
            // A null image or a different size means not equal; only same-sized images are
            // compared channel by channel.
            if (autre == null || image.width != autre.width || image.height != autre.height)
                return false;
            Color32[] pixels = image.GetPixels32(), pixelsAutre = autre.GetPixels32();
            for (int i = 0; i < pixels.Length; i++)
                if (pixels[i].r != pixelsAutre[i].r || pixels[i].g != pixelsAutre[i].g || pixels[i].b != pixelsAutre[i].b || pixels[i].a != pixelsAutre[i].a)
                    return false;
            return true;
        }

        //pose les calques dans l'ordre sur une copie de l'image, décalés de (x, y), chaque calque teinté par sa couleur
        public static Texture2D ConstruireImageAPartirDuneColorMatrix(this Texture2D image, List<ImageToMerge> calques, int x = 0, int y = 0)
        {
            Texture2D resultat = new Texture2D(image.width, image.height);
            // Pixels are edited in this array and written once into the new texture, so the source
            // image is not changed.
            Color[] pixels = image.GetPixels();
            foreach (ImageToMerge calque in calques)
            {
                if (calque.Texture == null)
                    continue;
                Color[] source = calque.Texture.GetPixels();
                int largeur = calque.Texture.width;
                for (int i = 0; i < source.Length; i++)
                {
                    // Unity pixel arrays run row by row, so i maps to column i % width and row i /
                    // width, shifted by (x, y); pixels outside the base image are skipped.
                    int px = i % largeur + x, py = i / largeur + y;
                    if (px < 0 || py < 0 || px >= image.width || py >= image.height)
                        continue;
                    int index = py * image.width + px;
                    // The layer pixel is multiplied by the layer colour before blending, so the
                    // colour tints it and scales its alpha. Later layers blend over the earlier
                    // results.
                    pixels[index] = Fusionner(pixels[index], source[i] * calque.Color, calque.MergeType);
                }
            }
            resultat.SetPixels(pixels);
            resultat.Apply();
            return resultat;
        }

        private static Color Fusionner(Color fond, Color calque, ColorMergeType type)
        {
            Color melange;
            switch (type)
            {
                case ColorMergeType.Multiply:
                    // Multiply keeps the base alpha, and the result is then faded in by the layer
                    // alpha.
                    melange = new Color(fond.r * calque.r, fond.g * calque.g, fond.b * calque.b, fond.a);
                    break;
                case ColorMergeType.Overlay:
                    melange = new Color(Superposer(fond.r, calque.r), Superposer(fond.g, calque.g), Superposer(fond.b, calque.b), fond.a);
                    break;
                default:
                    //calque posé par-dessus selon son alpha
                    float alpha = calque.a + fond.a * (1 - calque.a);
                    // When both pixels are fully transparent, a transparent pixel is returned so
                    // there is no division by zero.
                    if (alpha <= 0)
                        return new Color(0, 0, 0, 0);
                    return new Color((calque.r * calque.a + fond.r * fond.a * (1 - calque.a)) / alpha,
                        (calque.g * calque.a + fond.g * fond.a * (1 - calque.a)) / alpha,
                        (calque.b * calque.a + fond.b * fond.a * (1 - calque.a)) / alpha, alpha);
            }
            // A layer alpha of 0 leaves the base unchanged, and 1 gives the full blend.
            return Color.Lerp(fond, melange, calque.a);
        }

        private static float Superposer(float fond, float calque)
        {
            // Dark base channels multiply and light ones screen. Example: base 0.25 with layer 0.5
            // gives 0.25, and base 0.75 with layer 0.5 gives 1 - 2*0.25*0.5 = 0.75.
            return fond < 0.5f ? 2 * fond * calque : 1 - 2 * (1 - fond) * (1 - calque);
        }
    }
}
