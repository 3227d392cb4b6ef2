/*
 * Bundles the event and the SQLite connection that are handed to each FonctionEvenement step.
 */
using System.Data.SQLite;

namespace LibMETIER.Evenements
{
    public class ReqEvenement
    {
        public IEvenement Evenement { get; set; }

        public SQLiteConnection SQLiteConnection { get; set; }
    }
}
