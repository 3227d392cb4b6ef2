/*
 * Handles the rapport_espoir_fin event, whose name differs in word order from the class name, by
 * calling Scouting_SVC.Rapport_Fin_espoir with the connection and Arg_id.
 */
using LibMEMOIRE.Partie;
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    public class RapportFinEspoir : FonctionEvenement
    {

        public RapportFinEspoir()
        {
            Nom = "rapport_espoir_fin";
        }
        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Scouting.Scouting_SVC.Rapport_Fin_espoir(req.SQLiteConnection, req.Evenement.Arg_id);
            return rep;
        }


    }
}
