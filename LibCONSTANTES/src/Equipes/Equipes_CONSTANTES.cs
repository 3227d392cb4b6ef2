/*
 * A ceiling for club ids, and byte codes 1 to 3 for how a team is attached to a club: youth,
 * reserve or the DLEAGUE kind.
 */
namespace LibCONSTANTES.Equipes
    {
    public class Equipes_CONSTANTES
        {
        public const int ID_MAX_CLUBS = 50000;

        public const byte TYPE_ASSOCIATION_EST_JEUNE = 1;
        public const byte TYPE_ASSOCIATION_EST_RESERVE = 2;
        public const byte TYPE_ASSOCIATION_EST_EQUIPE_DLEAGUE = 3;
        }
    }
