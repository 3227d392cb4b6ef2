/*
 * Event handler that passes the request's SQLite connection and the event's Arg_id to
 * GestionContrats.Espoir_choix, then returns an empty RepEvenement.
 */
using LibSVC.Contrats;
using LibMETIER.Evenements;
using LibMETIER.Partie;
using System.Data.SqlClient;

namespace LibSVC.Evenements
{
    public class EspoirChoix : FonctionEvenement
    {
        public EspoirChoix()
        {
            Nom = "espoir_choix";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            LibSVC.Contrats.GestionContrats.Espoir_choix(req.SQLiteConnection, req.Evenement.Arg_id);
            return _rep;
        }
    }
}
