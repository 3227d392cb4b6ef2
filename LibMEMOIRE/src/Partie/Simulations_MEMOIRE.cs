/*
 * Static flags that steer simulation runs, plus the ids of competitions our team plays in; that
 * list stays null until assigned.
 */
using LibMEMOIRE.Equipes;
using System.Collections.Generic;

namespace LibMEMOIRE.Partie
{
    public class Simulations_MEMOIRE
    {
        public static bool IS_SIMULATION_LONGUE = false;
        public static bool SIMULER_TOUS_LES_MATCHS = true;
        public static bool ARRETER_SI_MESSAGES_IMPORTANTS = true;

        public static List<int> ListeDesCompetitionsDansLesquellesNotreEquipeEstEngagee = null;
    }
}
