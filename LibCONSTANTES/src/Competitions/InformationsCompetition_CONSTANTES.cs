/*
 * Integer codes for the kinds of news item a competition produces: injuries, draws and calendars,
 * forfeits, draft moves, awards, player and coach signings, loans, transfers and trades.
 */
namespace LibCONSTANTES.Competitions
{
public class InformationsCompetition_CONSTANTES
{
    /// <summary>
    /// Codes are grouped by topic, not by value, so a new code needs a check across every group to
    /// keep values unique; the largest shown is 32.
    /// </summary>
    public const int TYPE_BLESSURE_JOUEUR = 8;
    public const int TYPE_RETOUR_BLESSURE = 9;

    public const int TYPE_TIRAGE_AU_SORT_COUPE = 4;
    public const int TYPE_CALENDRIER_CHAMPIONNAT_ETABLI = 5;

    public const int TYPE_MATCH_PAR_FORFAIT = 7;
    public const int TYPE_MATCH_DECALE = 10;

    public const int TYPE_RESUME_COMPETITION = 30;

    public const int TYPE_JOUEUR_RENONCE_DRAFT = 26;
    public const int TYPE_JOUEUR_SINSCRIT_DRAFT = 27;
    public const int TYPE_JOUEUR_FIRST_PICK = 31;

    /// <summary>
    /// Award codes run from 15 to 18, going from day up to year.
    /// </summary>
    public const int TYPE_RECOMPENSES_JOURNEE = 15;
    public const int TYPE_RECOMPENSES_SEMAINE = 16;
    public const int TYPE_RECOMPENSES_MOIS = 17;
    public const int TYPE_RECOMPENSES_ANNEE = 18;

    public const int TYPE_SIGNATURE_JOUEUR_LIBRE = 1;
    public const int TYPE_SIGNATURE_JOUEUR_FINISSANT = 2;
    public const int TYPE_RUMEUR_JOUEUR_SIGNATURE = 6;
    public const int TYPE_JOUEUR_PRETE = 12;
    public const int TYPE_RETOUR_DE_PRET = 13;
    public const int TYPE_TRANSFERT_JOUEUR = 14;
    public const int TYPE_RENOUVELLEMENT_REFUSE = 32;

    public const int TYPE_RUMEUR_COACH_SIGNATURE = 22;
    public const int TYPE_SIGNATURE_COACH_LIBRE = 23;
    public const int TYPE_SIGNATURE_COACH_FINISSANT = 24;
    public const int TYPE_COACH_LICENCIE = 25;

    public const int TYPE_TRADE_RUMEUR = 28;
    public const int TYPE_TRADE_REUSSI = 29;
}
}
