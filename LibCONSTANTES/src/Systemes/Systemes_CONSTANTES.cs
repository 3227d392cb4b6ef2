using System;
using LibCONSTANTES.Matchs;

namespace LibCONSTANTES.Systemes
{
    public static class Systemes_CONSTANTES
    {
        //durée d'un tick en ms (l'éditeur de systèmes travaille à 33 ms, ~30 images/s)
        public static int INTERVAL_TICK = 33;

        //remplis par Systemes_SVC.InitialiserLeDossierDesSystemes (Mes documents/Tactics et Tactics/custom)
        public static string DOSSIER_SYSTEMES_LOCAL;
        public static string DOSSIER_SYSTEMES_LOCAL_CUSTOM;

        //index des types de passe dans l'éditeur de systèmes
        public const byte TYPE_PASSE_DIRECTE = 0;
        public const byte TYPE_PASSE_LOBEE = 1;
        public const byte TYPE_PASSE_A_TERRE = 2;

        //vitesse en m/s de chaque rang de vitesse (marcher .. sprinter) : celle pour laquelle les animations sont jouées à 1
        private static readonly double[] VITESSES_MS = { 1.5, 2.0, 3.2, 4.8, 6.1 };

        public static double ECHELLE_PIXEL_METRE = CalculerEchelle();

        public static void CalculerEchellePixelsMetres()
        {
            ECHELLE_PIXEL_METRE = CalculerEchelle();
        }

        private static double CalculerEchelle()
        {
            return Math.Min(Terrain_CONSTANTES.LargeurTerrainEnPixels / Terrain_CONSTANTES.DimensionTerrainLargeur,
                Terrain_CONSTANTES.HauteurTerrainEnPixels / Terrain_CONSTANTES.DimensionTerrainHauteur);
        }

        public static double GetValeurEnPixels(double metres)
        {
            return metres * ECHELLE_PIXEL_METRE;
        }

        public static double GetValeurEnMetres(double pixels)
        {
            return pixels / ECHELLE_PIXEL_METRE;
        }

        public static double GetVitesseMs(byte vitesse)
        {
            return VITESSES_MS[vitesse];
        }

        public static double GetMetresParTicks(double vitesseMs)
        {
            return vitesseMs * INTERVAL_TICK / 1000d;
        }

        //distance parcourue en un tick au rang de vitesse donné
        public static double GetNormeDeplacement(byte vitesse)
        {
            return GetMetresParTicks(GetVitesseMs(vitesse));
        }

        public static double GetNormeDeplacement(double vitesseMs)
        {
            return GetMetresParTicks(vitesseMs);
        }

        //vitesse du ballon en m/s, plus rapide pour un tir lointain
        public static double GetVitesseTirFromDistance(double distance)
        {
            return 6 + 0.25 * distance;
        }

        //vitesse du ballon en m/s selon le type de passe et sa longueur
        public static double GetVitessePasseBalleFromType(byte typePasse, double distance)
        {
            switch (typePasse)
            {
                case TYPE_PASSE_LOBEE:
                    return 6 + 0.3 * distance;
                case TYPE_PASSE_A_TERRE:
                    return 7 + 0.3 * distance;
                default:
                    return 9 + 0.4 * distance;
            }
        }
    }
}
