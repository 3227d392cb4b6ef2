/*
 * A MessageEmail subtype that adds no members; both constructors only forward to the base
 * constructors.
 */
using System.Data.SQLite;

namespace LibMETIER.Messagerie
{
    public class MessageEmailImportant : MessageEmail
    {
        public MessageEmailImportant(SQLiteDataReader r)
            : base(r)
        {
        }

        public MessageEmailImportant()
            : base()
        { 
            
        }
    }
}
