using LibMETIER.Messagerie;

namespace Assets.Prefabs.Emails.TypesEmails
{
    // Messages bloquants 10001 à 10004 : le contenu par défaut de HeritageMessageEmail.
    public class MessageEmailTypeBloquant10001 : HeritageMessageEmail
    {
        public MessageEmailTypeBloquant10001(MessageEmail mess) : base(mess) { }
    }

    public class MessageEmailTypeBloquant10002 : HeritageMessageEmail
    {
        public MessageEmailTypeBloquant10002(MessageEmail mess) : base(mess) { }
    }

    public class MessageEmailTypeBloquant10003 : HeritageMessageEmail
    {
        public MessageEmailTypeBloquant10003(MessageEmail mess) : base(mess) { }
    }

    public class MessageEmailTypeBloquant10004 : HeritageMessageEmail
    {
        public MessageEmailTypeBloquant10004(MessageEmail mess) : base(mess) { }
    }
}
