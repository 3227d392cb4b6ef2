/*
 * MessageEmail subclass that CreerObjetMessageEmail builds for type codes of 10 000 or more; both
 * constructors only forward to the base.
 */
using System.Data.SQLite;

namespace LibMETIER.Messagerie
{
    public class MessageEmailBloquant : MessageEmail
    {
        #region Constructeur(s)

        public MessageEmailBloquant(SQLiteDataReader r)
            : base(r)
        {
            
        }

        public MessageEmailBloquant()
            : base()
        {
        }

        #endregion
    }
}
