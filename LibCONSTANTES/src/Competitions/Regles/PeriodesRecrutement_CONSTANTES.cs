/*
 * Byte codes for recruitment window rules: the window kind, how its date is set, whether renewals
 * and trades are allowed, a no-limit marker, and the reason a signing is not possible.
 */
namespace LibCONSTANTES.Competitions.Regles
{
public class PeriodesRecrutement_CONSTANTES
{
    public const byte TYPE_PERIODE_NORMALE = 0;
    /// <summary>
    /// NBA window kinds take 10 to 12, kept apart from the normal kind 0.
    /// </summary>
    public const byte TYPE_PERIODE_NBA_0 = 10;
    public const byte TYPE_PERIODE_NBA_1 = 11;
    public const byte TYPE_PERIODE_NBA_2 = 12;

    public const byte TYPE_DATE_EXACTE = 0;
    public const byte TYPE_DATE_APRES_JOURNEE = 1;
    public const byte TYPE_DATE_AVANT_JOURNEE = 2;

    public const byte TYPE_RENOUVELLEMENT_AUTORISE = 0;
    public const byte TYPE_RENOUVELLEMENT_INTERDIT = 1;

    public const byte TYPE_TRADES_INTERDITS = 0;
    public const byte TYPE_TRADES_AUTORISES = 1;

    public const byte TYPE_AUCUNE_LIMITE = 255;

    /// <summary>
    /// Reason 0 means no obstacle; 1 to 4 are limit and renewal reasons, and 20 to 21 are
    /// salary-exception reasons.
    /// </summary>
    public const byte TYPE_RAISON_IMPOSSIBILITE_AUCUNE = 0;
    public const byte TYPE_RAISON_IMPOSSIBILITE_PIGISTE_DEJA_SIGNE = 1;
    public const byte TYPE_RAISON_IMPOSSIBILITE_LIMITES_JOUEUR_ATTEINTE = 2;
    public const byte TYPE_RAISON_IMPOSSIBILITE_LIMITES_TYPE_CONTRAT_ATTEINTE = 3;
    public const byte TYPE_RAISON_IMPOSSIBILITE_RENOUVELLEMENT_INTERDIT = 4;
    public const byte TYPE_RAISON_IMPOSSIBILITE_EXCEPTION_NON_DISPONIBLE = 20;
    public const byte TYPE_RAISON_IMPOSSIBILITE_SALAIRE_TROP_GRAND_SANS_EXCEPTION = 21;
}
}
