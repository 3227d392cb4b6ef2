/*
 * Byte codes 1 to 8 for why a player refuses an offer: a competition too weak (1, 2), renewal
 * refusals (3, 4), then salary, team interest, contract length and status; none of them uses 0.
 */
namespace LibCONSTANTES.Contrats
{
public class Raisons_Refus_CONSTANTES
{
    public const byte TYPE_RAISON_REFUS_COMPETITION_TROP_FAIBLE_AUCUNE_CHANCE = 1;
    public const byte TYPE_RAISON_REFUS_COMPETITION_TROP_FAIBLE_PEU_DE_CHANCES = 2;
    public const byte TYPE_RAISON_REFUS_RENOUVELLEMENT_MALHEUREUX = 3;
    public const byte TYPE_RAISON_REFUS_RENOUVELLEMENT_TESTER_MARCHE = 4;
    public const byte TYPE_RAISON_REFUS_SALAIRE_INSUFFISANT = 5;
    public const byte TYPE_RAISON_REFUS_PEU_INTERESSE_PAR_EQUIPE = 6;
    public const byte TYPE_RAISON_REFUS_CONTRAT_TROP_COURT = 7;
    public const byte TYPE_RAISON_REFUS_STATUT = 8;
}
}
