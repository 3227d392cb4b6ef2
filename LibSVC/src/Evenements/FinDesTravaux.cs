/*
 * Event handler that completes works through Evenements_SVC.FinirDesTravaux and then sends message
 * 139 to the manager, dated at the current game date.
 */
using LibSVC.Equipes;
using LibLOCA;
using LibMETIER.Evenements;
using LibMETIER.Partie;
using LibMEMOIRE.Partie;

namespace LibSVC.Evenements
{
    public class FinDesTravaux : FonctionEvenement
    {
        public FinDesTravaux()
        {
            Nom = "finDesTravaux";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            Evenements_SVC.FinirDesTravaux(req.Evenement.Arg_id, req.Evenement.Arg_id2, req.Evenement.Arg_id4, req.Evenement.Arg_id5, req.Evenement.Arg_id10);
            // The message is sent only after FinirDesTravaux returns. Arg_id is the only event
            // argument that is also passed to the message.
            LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("SUJET_MESSAGE_139"), (short)139, 0, req.Evenement.Arg_id, 0);
            return _rep;
        }
    }
}
