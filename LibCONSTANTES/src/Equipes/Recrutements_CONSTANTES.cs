/*
 * Byte codes for the kind of recruitment (pro, NBA or youth) and for a player's transfer
 * availability.
 */
namespace LibCONSTANTES.Equipes
    {
    public class Recrutements_CONSTANTES
        {
        public const byte TYPE_RECRUTEMENT_PRO = 0;
        public const byte TYPE_RECRUTEMENT_NBA = 1;
        public const byte TYPE_RECRUTEMENT_JEUNES = 2;
        
        /// <summary>
        /// Availability codes are grouped by range: 0 means not filled in, 1 and 2 are NBA trade
        /// states, and 20 to 22 are pro loan, transfer and non-transferable states.
        /// </summary>
        public const byte TYPE_DISPONIBILITE_NON_RENSEIGNEE = 0;
        public const byte TYPE_DISPONIBILITE_NBA_DISPONIBLE_TRADE = 1;
        public const byte TYPE_DISPONIBILITE_NBA_NON_DISPONIBLE_TRADE = 2;
        public const byte TYPE_DISPONIBILITE_PRO_DISPONIBLE_PRET = 20;
        public const byte TYPE_DISPONIBILITE_PRO_DISPONIBLE_TRANSFERT = 21;
        public const byte TYPE_DISPONIBILITE_PRO_NON_TRANSFERABLE = 22;
        }
    }
