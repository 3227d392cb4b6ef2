/*
 * Club competition subtype with no additions; it loads exactly as CompetitionClub from the row,
 * connection, year and compression flag.
 */
using System.Data.SQLite;
using System.Data.Common;

namespace LibMETIER.Competitions.Clubs.Europe
{
    public class CompetitionEuropeenne : CompetitionClub
    {
        public CompetitionEuropeenne(SQLiteDataReader r, SQLiteConnection connev, int annee, bool isDatabaseCrypted) : base(r, connev, annee, isDatabaseCrypted)
        {
        }
    }
}
