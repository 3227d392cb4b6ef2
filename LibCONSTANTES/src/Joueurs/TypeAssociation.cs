using LibCONSTANTES.Competitions;

namespace LibCONSTANTES.Joueurs
{
    //TypeAssociation d'une compétition de clubs qu'on peut choisir : non associée, ou compétition secondaire des clubs
    public enum TypeAssociation : byte
    {
        TOUS = Competitions_CONSTANTES.TYPE_ASSOCIATION_AUCUNE,
        CLUBS = Competitions_CONSTANTES.TYPE_ASSOCIATION_EST_COMPETITION_SECONDAIRE
    }
}
