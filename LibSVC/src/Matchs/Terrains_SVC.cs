/*
 * Builds a court texture for a match view. The convenience overloads each work out a three-point
 * distance from a competition's rules, from a team's championship, or from default rules built
 * with ReglesCompetition(0). They pass it, with the half-court and lines-only flags, to the core
 * overload. That overload sizes a blank texture from the court constants and optionally adds a
 * parquet layer. It then draws the line image over it. If anything throws, it logs the error and
 * loads a stored bitmap instead.
 */
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Matchs.Evenements;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibCONSTANTES.Matchs;
using LibTRANSVERSE;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using UnityEngine;

namespace LibSVC.Matchs
{
    public class Terrains_SVC
    {
        /// <summary>
        /// Prefix for the method name in the messages passed to Monitoring.Exception.
        /// </summary>
        private const string nomClasse = "Terrains_SVC";
   
        public static Texture2D RechercherLeTerrain(EquipeClub equipe, Competition competition, bool half_court = false, bool seulement_les_lignes = false)
        {
            double ligneTroisPoints = 0;
            // A null competition falls back to the default rules rather than failing.
            if (competition != null)
            {
                ligneTroisPoints = competition.Regles.LigneTroisPoints;
            }
            else
            {
                ligneTroisPoints = new ReglesCompetition(0).LigneTroisPoints;
            }

            return RechercherLeTerrain(equipe, ligneTroisPoints, half_court, seulement_les_lignes);
        }

        public static Texture2D RechercherLeTerrain(EquipeClub equipe, bool half_court = false, bool seulement_les_lignes = false)
        {
            double ligneTroisPoints = 0;
            // The team must not be null here. A championship id of zero or below means no
            // competition to look up, so the default rules are used.
            if (equipe.ChampionnatId > 0)
            {
                ligneTroisPoints = Competitions_SVC.RechercherCompetitionParId(equipe.ChampionnatId).Regles.LigneTroisPoints;
            }
            else
            {
                ligneTroisPoints = new ReglesCompetition(0).LigneTroisPoints;
            }

            return RechercherLeTerrain(equipe, ligneTroisPoints, half_court, seulement_les_lignes);
        }

        public static Texture2D RechercherLeTerrain(Competition competition, bool half_court = false, bool seulement_les_lignes = false)
        {
            double ligneTroisPoints = competition.Regles.LigneTroisPoints;

            // No team is passed, so the core overload receives null for it.
            return RechercherLeTerrain(null, ligneTroisPoints, half_court, seulement_les_lignes);
        }
        
        public static Texture2D RechercherLeTerrain(bool half_court = false, bool seulement_les_lignes = false)
        {
            double ligneTroisPoints = new ReglesCompetition(0).LigneTroisPoints;

            return RechercherLeTerrain(null, ligneTroisPoints, half_court, seulement_les_lignes);
        }

        public static Texture2D RechercherLeTerrain(Equipe equipe, double distance_3pts, bool half_court, bool seulement_les_lignes)
        {
            try
            {
            
                string repertoire = Utils.RechercherLePathDeLApplication() + "/images/decor/terrain/";
            
                List<Color> couleurs_colorisation = new List<Color>();
                Color couleur_terrain = Color.white;
                Color couleur_lignes = Color.white;

                List<ImageToMerge> images_a_coller = new List<ImageToMerge>();

                // on charge les lignes sur le terrain
                Texture2D imagelignes = ImageExtensions.LoadImage(repertoire+(half_court ? "terrain-lines-half.png" : "terrain-lines.png"));

                // Unless only the lines are wanted, a 33-pixel border is added on each side. That
                // makes the height the constant plus 66; with only the lines, it is exactly the
                // constant.
                int hauteur_court = Convert.ToInt32(Terrain_CONSTANTES.HauteurTerrainEnPixels + (seulement_les_lignes ? 0 : 1) * 2 * 33);
                int largeur_court = Convert.ToInt32(Terrain_CONSTANTES.LargeurTerrainEnPixels + (seulement_les_lignes ? 0 : 1) * (half_court ? 2 : 2) * 33);
                // For a half court, the width is halved before the border is added. A width
                // constant of 1000 gives 500 + 66 = 566 pixels.
                if (half_court) largeur_court = Convert.ToInt32(Terrain_CONSTANTES.LargeurTerrainEnPixels / 2.0 + (seulement_les_lignes ? 0 : 1) * (half_court ? 2 : 2) * 33);

                Texture2D image = new Texture2D(largeur_court, hauteur_court);
            
                if (!seulement_les_lignes)
                {
                    Texture2D imagefond = ImageExtensions.LoadImage(repertoire+"parquet.jpg");

                    // Multiplying by white leaves the parquet's own colours unchanged.
                    images_a_coller.Add(new ImageToMerge(imagefond, Color.white, ColorMergeType.MULTIPLY));
                }

                // The lines go over the parquet, inside the 33-pixel border when there is one.
                image = image.ConstruireImageAPartirDuneColorMatrix(images_a_coller);
                // With only the lines, the offsets are 0, so the line image starts at the
                // texture's corner and no border is left.
                return image.ConstruireImageAPartirDuneColorMatrix(new List<ImageToMerge> { new ImageToMerge(imagelignes, couleur_lignes) }, seulement_les_lignes ? 0 : 33, seulement_les_lignes ? 0 : 33);
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeTerrain"));
                // The same fallback is returned for every failure, whichever flags were passed.
                return ImageExtensions.LoadImage(Utils.RechercherLePathDeLApplication() + "/images/decor/terrain/terrain.bmp");
            }   
        }
    }
}
