/*
 * Pairs an SQLite connection with a flag saying whether it was just opened, storing both in
 * settable properties.
 */
using System.Data.SQLite;

namespace LibBDD
{
   public  class DatabaseInfos
    {
        public SQLiteConnection Item1 { get; set; }
        public bool Item2 { get; set; }
        /// <summary>
        /// These aliases read Item1 and Item2 on each access, so later assignments show through
        /// them.
        /// </summary>
        public SQLiteConnection connexion => Item1;
        public bool createdInMethod => Item2;

        public DatabaseInfos(SQLiteConnection connection, bool hasJustBeenOpened)
        {
            Item1 = connection;
            Item2 = hasJustBeenOpened;
        }
    }
}
