/*
 * NBA regular season variant that changes only the matchday count and the schedule file path; all
 * scheduling comes from PhaseSaisonReguliereNBA.
 */
using System;
using LibMETIER.Evenements;
using LibMETIER.Joueurs;
using LibMETIER.Competitions.Clubs;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibSVC.Evenements;
using LibLOCA;
using LibMETIER.IHM;
using LibMETIER.Equipes.Clubs;
using LibSVC.Classements;
using LibSVC.Equipes;
using LibMETIER.Classements;
using LibMETIER.Options;
using LibCONSTANTES.Competitions;
using LibSVC.Calendriers;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class PhaseSaisonReguliereNBA90s : PhaseSaisonReguliereNBA
    {
        public PhaseSaisonReguliereNBA90s(System.Data.SQLite.SQLiteDataReader r) : base (r)
        {
            
        }

        /// <summary>
        /// Fixed at 82, whatever the group or match settings.
        /// </summary>
        public override Int32 RechercherLeNombreDeJourneesTotalesDansLaPhase()
        {
            return 82;
        }

        /// <summary>
        /// annee is ignored and annee_fin stays empty, so every season reads the same XML file.
        /// </summary>
        protected override string GetPathXMLFile(Int32 annee)
        {
            string annee_fin = string.Empty;

            return "Database/USA_1990_1991/USA" + annee_fin + ".xml";
        }
    }
}
