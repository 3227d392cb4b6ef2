/*
 * Holds two lists of archived statistics, one of per-player stats and one of player records, both
 * created empty by the constructor so the properties start non-null until a setter replaces them.
 */
using System.Collections.Generic;

namespace LibMETIER.Statistiques
{
    public class ArchivageStatistiques
    {
        private List<StatistiquesArchivesJoueur> _stats;
        private List<RecordsJoueur> _records;

        public List<StatistiquesArchivesJoueur> Stats
        {
            get { return _stats; }
            set { _stats = value; }
        }
        public List<RecordsJoueur> Records
        {
            get { return _records; }
            set { _records = value; }
        }

        public ArchivageStatistiques()
        {
            _stats = new List<StatistiquesArchivesJoueur>();
            _records = new List<RecordsJoueur>();
        }
    }
}
