using LibCONSTANTES.Competitions;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using System.Collections.Generic;

using System.Windows;
using LibMETIER.Competitions.Amicaux;
using LibMETIER.Evenements;

namespace LibMEMOIRE.Evenements
{
    /// <summary>
    /// Contient les variables stockées en mémoire concernant les évènements internationaux
    /// </summary>
    public class Evenements_Memoire
    {
        /// <summary>
        /// liste des évènements prévus
        /// </summary>
        public static List<IEvenement> ListeEvenements;

        /// <summary>
        /// met à jour l'évènement dont l'id vaut evt.Id dans la liste en mémoire
        /// </summary>
        /// <param name="evt"></param>
        public static void UpdateEvenement(IEvenement evt)
        {
            // Replacing by index inside a for loop does not invalidate the iteration, unlike a
            // foreach.
            for (int i = 0; i < ListeEvenements.Count; i++)
            {
                if (ListeEvenements[i].Id == evt.Id)
                    ListeEvenements[i] = evt;
            }

        }
    }
}
