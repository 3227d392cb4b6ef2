using LibMETIER.Competitions.Amicaux;
using LibTRANSVERSE.Helper;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows;
using LibMEMOIRE.Partie;
using LibCONSTANTES.Contrats;
using LibMEMOIRE.Evenements;
using LibMETIER.Evenements;
using LibMETIER.Contrats;

namespace LibMEMOIRE.Contrats
{
    /// <summary>
    /// Tracks teams whose contract analysis is still pending.
    /// </summary>
    public class Contrats_Memoire
    {
        // liste des équipes qui ont besoin d'une analyse qui n'a pas encore été faite pour avoir un index unique et utilisable par les graphiques 

        public static HashSet<int> ListeDesEquipesQuiOntBesoinDUneAnalyse;

        /// <summary>
        /// Must run before AjouterAnalyseFuture, otherwise the set is null.
        /// </summary>
        public static void InitAllList()
        {
            ListeDesEquipesQuiOntBesoinDUneAnalyse = new HashSet<int>();
        }

        public static void AddDistinctMAJequipeJoueur(int id_equipe, bool analyse = false)
        {
        }

        /// <summary>
        /// Compares months only: the current month must fall in [start, end) of the summer or
        /// winter window, so the end month itself is outside the window.
        /// </summary>
        private static bool EstCeQueLeRecrutementEstEnCours(int id_equipe)
        {
            return (Partie_Memoire.DateActuelle.Month < Contrats_CONSTANTES.DateFinRecrutementEstival.Month && Partie_Memoire.DateActuelle.Month >= Contrats_CONSTANTES.DateDebutRecrutementEstival.Month) || (Partie_Memoire.DateActuelle.Month >= Contrats_CONSTANTES.DateDebutRecrutementHivernal.Month && Partie_Memoire.DateActuelle.Month < Contrats_CONSTANTES.DateFinRecrutementHivernal.Month);
        }
        
        /// <summary>
        /// Ajoute une analyse à faire pour une équipe
        /// </summary>
        /// <param name="id_equipe"></param>
        public static void AjouterAnalyseFuture(int id_equipe)
        {
            // HashSet.Add already ignores duplicates; the Contains check changes nothing.
            if (!ListeDesEquipesQuiOntBesoinDUneAnalyse.Contains(id_equipe))
            {
                ListeDesEquipesQuiOntBesoinDUneAnalyse.Add(id_equipe);
            }
        }
        
    }
}
