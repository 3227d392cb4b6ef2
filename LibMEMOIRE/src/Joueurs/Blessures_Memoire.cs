using System.Collections.Generic;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using System;
using LibTRANSVERSE.Helper;

namespace LibMEMOIRE.Joueurs
{
    /// <summary>
    /// Contient les variables stockées en mémoire pour les blessures
    /// </summary>
    public class Blessures_Memoire
    {
        private const string nomClasse = "Blessures_Memoire";

        /// <summary>
        /// liste de toutes les blessures du jeu
        /// </summary>
        public static List<Blessure> Blessures;

        /// <summary>
        /// Replaces the shared reference instead of copying, so later changes by the caller show up
        /// here too.
        /// </summary>
        public static void InitialiserListeBlessures(List<Blessure> blessures)
        {
            try
            {
                // Mise à jour des blessures disponibles dans la mémoire
                Blessures = blessures;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserListeBlessures"));
            }
        }
    }
}
