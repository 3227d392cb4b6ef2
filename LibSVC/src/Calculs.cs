using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

using LibMEMOIRE.Partie;

namespace LibSVC
{
    /// <summary>
    /// Regroupe les méthodes de calcul liées à la saison
    /// </summary>
    public class Calculs
    {
        private const string nomClasse = "Calculs";


        /// <summary>
        /// Méthode permettant d'obtenir la saison en cours
        /// </summary>
        /// <returns>short : l'année, la saison commence en juillet</returns>
        public static short GetAnneeDebut()
        {
            // The season starts in July, so January to June belong to the season begun the
            // previous year: March 2024 gives 2023 and July 2024 gives 2024.
            short anneeDebut = System.Convert.ToInt16(Partie_Memoire.DateActuelle.Year);

            if (Partie_Memoire.DateActuelle.Month < 7)
            {
                anneeDebut -= 1;
            }

            return anneeDebut;
        }

        /// <summary>
        /// Méthode permettant d'obtenir la saison d'une date
        /// </summary>
        /// <returns>int : l'année, la saison commence en juillet</returns>
        public static int GetAnneeDebut(DateTime d)
        {
            int anneeDebut = d.Year;

            if (d.Month < 7)
            {
                anneeDebut -= 1;
            }

            return anneeDebut;
        }

        [ExcludeFromCodeCoverage]
        [DebuggerHidden]
        public Calculs()
        {
        }
    }
}
