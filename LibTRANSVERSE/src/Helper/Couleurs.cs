using System;
using System.Collections.Generic;
using UnityEngine;

namespace LibTRANSVERSE.Helper
{
    public static class ColorExtensions
    {
        public static Color Transparent => new Color(0, 0, 0, 0);

        //entier ARGB comme l'enregistrent les couleurs des équipes (0xAARRGGBB)
        public static Color GetColorFromARGB32(this int argb)
        {
            return new Color(((argb >> 16) & 0xFF) / 255f, ((argb >> 8) & 0xFF) / 255f, (argb & 0xFF) / 255f, ((argb >> 24) & 0xFF) / 255f);
        }

        //alpha toujours opaque, canaux arrondis à l'inférieur
        public static int GetArgbValue(this Color couleur)
        {
            return (int)(0xFF000000 | (uint)Math.Floor(couleur.r * 255) << 16 | (uint)Math.Floor(couleur.g * 255) << 8 | (uint)Math.Floor(couleur.b * 255));
        }

        //valeurs de 0 à 255
        public static Color GetColorFromValues(int rouge, int vert, int bleu, float alpha)
        {
            return new Color(rouge / 255f, vert / 255f, bleu / 255f, alpha / 255f);
        }

        //moins de 0.25 d'écart (distance dans le cube RGB de côté 1)
        public static bool AreColorsSimilar(Color couleur1, Color couleur2)
        {
            float dr = couleur1.r - couleur2.r, dg = couleur1.g - couleur2.g, db = couleur1.b - couleur2.b;
            return Math.Sqrt(dr * dr + dg * dg + db * db) < 0.25;
        }
    }

    public static class Couleurs
    {
        //palette des pourcentages du plus mauvais au meilleur (Includes/couleur.xml), rouge -> vert tant qu'elle n'est pas chargée
        private static List<Color> _tableau = new List<Color>();

        public static void InitialiserTableau(List<Color> couleurs)
        {
            _tableau = couleurs;
        }

        public static Color RechercherCouleurDepuisPourcentage(this double pourcentage)
        {
            float p = (float)Math.Max(0, Math.Min(1, pourcentage));
            if (_tableau.Count > 0)
                return _tableau[(int)Math.Round(p * (_tableau.Count - 1))];
            return new Color(p < 0.5f ? 1 : 2 * (1 - p), p < 0.5f ? 2 * p : 1, 0);
        }

        public static Color RechercherCouleurFonceeDepuisPourcentage(double pourcentage)
        {
            Color couleur = RechercherCouleurDepuisPourcentage(pourcentage);
            return new Color(couleur.r * 0.7f, couleur.g * 0.7f, couleur.b * 0.7f, couleur.a);
        }

        //notes de 1 à 20, multipliées par le coefficient d'affichage
        public static Color GetCouleurFromNote(double note, double coefficient)
        {
            return RechercherCouleurDepuisPourcentage((note / coefficient - 1) / 19);
        }

        //cinq couleurs de très insatisfait à très satisfait
        public static List<Color> GetListeCouleursPourcentage(float alpha)
        {
            List<Color> liste = new List<Color>();
            for (int i = 0; i < 5; i++)
            {
                Color couleur = RechercherCouleurDepuisPourcentage(i / 4d);
                liste.Add(new Color(couleur.r, couleur.g, couleur.b, alpha));
            }
            return liste;
        }

        //niveau de gris de 0 à 255
        public static double GetGrisFromColor(Color couleur)
        {
            return (0.299 * couleur.r + 0.587 * couleur.g + 0.114 * couleur.b) * 255;
        }
    }
}
