using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Competitions.Nationales;
using LibMEMOIRE.Partie;

namespace LibMEMOIRE.Championnats
{
    public class CompetitionsNationales_Memoire
    {
        /// <summary>
        /// contient tous les championnats existants dans l'univers, référencés par leur id.
        /// </summary>
        public static List<CompetitionInternationale> ListeCompetitionsInternationales;

        /// <summary>
        /// object[,] qui donne la correspondance entre l'id globale du championnat et
        /// la position du championnat dans un tab 
        /// pour remollir rapidement où accéder les infos des championnats dans les tables
        /// </summary>
        public static Hashtable CorrespondanceIdCompetitionsInternationales;

        /// <summary>
        /// Picks a random start index, then walks forward with wraparound, trying up to 30
        /// positions, until it finds an active competition. If none is found it returns the first
        /// competition's id even when that one is inactive. Throws on an empty list.
        /// </summary>
        public static int RechercherCompetitionAuHasard()
        {
            int id_temp = 0;
            //on attribue une id au hasard tant que ce truc est pas valable
            int position_competition = Partie_Memoire.random.Next(0, ListeCompetitionsInternationales.Count);
            int n = 0;
            // An id of 0 means "not found", so a competition whose id is 0 is never picked by the
            // loop.
            while (id_temp == 0 && n < 30)
            {
                if (ListeCompetitionsInternationales[position_competition].IsActive)
                {
                    id_temp = ListeCompetitionsInternationales[position_competition].Id;
                }
                else
                {
                    position_competition++;

                    if (position_competition >= ListeCompetitionsInternationales.Count)
                        position_competition = 0;                        
                }                
                n++;
            }
            if (id_temp == 0)
                id_temp = ListeCompetitionsInternationales[0].Id;

            return id_temp;
        }
    }
}
