/*
 * Empty marker interfaces: a message class implements one or more to join a family, and the
 * messaging screens filter by those types.
 */
namespace LibMETIER.Messagerie
{
    // Familles de messages, filtrées par les écrans de messagerie.
    public interface IMessageCalendrier { }
    public interface IMessageInfirmerie { }
    public interface IMessageInformationEquipe { }
    public interface IMessageInformationEquipeNationale { }
    public interface IMessageRapport { }
    public interface IMessageRecompenseJoueur { }
    public interface IMessageRumeur { }
    public interface IMessageStatistique { }
    public interface IMessageTransfert { }
}
