/*
 * Byte codes describing how a competition phase is built and run: where teams come from,
 * start-date mode, draw method, phase type, group naming, waiting and cut-off rules, match-day
 * kinds, bracket layout and qualification rules. It also holds the letter table used to name
 * groups. Each group of codes reuses small values starting at 0, so a code only has meaning
 * alongside its field.
 */
namespace LibCONSTANTES.Competitions
{
public class Phases_CONSTANTES
{
    /// <summary>
    /// Every member is const or static, so reading them needs no instance.
    /// </summary>
    public Phases_CONSTANTES() { }

    public const byte TYPE_PROVENANCE_EQUIPES_CHAMPIONNATS = 0;
    public const byte TYPE_PROVENANCE_EQUIPES_QUALIFIEES_PHASE_PRECEDENTE = 1;
    public const byte TYPE_PROVENANCE_EQUIPES_QUALIFIEES_INTERNATIONAL_AUTRE_COMPETITION = 2;
    public const byte TYPE_PROVENANCE_EQUIPES_QUALIFIEES_AUTRE_COMPETITION = 3;

    /// <summary>
    /// The exact-date code is 1 and the day-based code is 2, declared out of value order.
    /// </summary>
    public const byte TYPE_DATE_DEBUT_AUCUNE = 0;
    public const byte TYPE_DATE_DEBUT_PHASE_JOUR = 2;
    public const byte TYPE_DATE_DEBUT_PHASE_EXACTE = 1;

    public const byte TYPE_REPARTITION_HASARD = 0;
    public const byte TYPE_REPARTITION_GEOGRAPHIQUE = 1;
    public const byte TYPE_REPARTITION_TOUR_PRECEDENT = 2;

    /// <summary>
    /// Group and league phase types sit at 0 to 16 and knockout types start at 50, so the two
    /// families never share a value.
    /// </summary>
    public const byte TYPE_PHASE_SAISON_REGULIERE = 0;
    public const byte TYPE_PHASE_SAISON_REGULIERE_NBA = 1;
    public const byte TYPE_PHASE_SAISON_REGULIERE_CLASSIQUE_ESPOIR = 2;
    public const byte TYPE_PHASE_SAISON_REGULIERE_NCAA = 3;
    public const byte TYPE_PHASE_POULES_INTERNATIONALES = 4;
    public const byte TYPE_PHASE_POULES_QUALIFICATION_INTERNATIONAL = 5;
    public const byte TYPE_PHASE_POULES = 8;
    public const byte TYPE_PHASE_POULES_COUPE_DU_MONDE = 9;
    public const byte TYPE_PHASE_POULES_JEUX_OLYMPIQUES = 10;
    public const byte TYPE_PHASE_POULES_FIBA_EUROPE_CUP = 11;
    public const byte TYPE_PHASE_POULES_FIBA_EUROPE_CUP_TOP_32 = 12;
    public const byte TYPE_PHASE_SAISON_REGULIERE_NBA_1990_1991 = 13;
    public const byte TYPE_PHASE_SAISON_REGULIERE_ARGENTINE = 14;
    public const byte TYPE_PHASE_SAISON_REGULIERE_DLEAGUE = 15;
    public const byte TYPE_PHASE_FRANCE_N1 = 16;

    public const byte TYPE_PHASE_ELIMINATOIRE = 50;
    public const byte TYPE_PHASE_PLAYOFFS = 51;
    public const byte TYPE_PHASE_PLAYOFFS_NBA = 52;
    public const byte TYPE_PHASE_PLAYOFFS_NCAA = 53;
    public const byte TYPE_PHASE_TOURNOI_FINAL_NCAA = 54;
    public const byte TYPE_PHASE_ELIMINATOIRE_INTERNATIONALE = 55;
    public const byte TYPE_PHASE_FINALE_NBA = 56;
    public const byte TYPE_PHASE_PRELIM_EUROLEAGUE = 57;
    public const byte TYPE_PHASE_COUPE_NATIONALE = 58;

    /// <summary>
    /// Declared int, not byte, so storing it in a byte field needs a cast; no shown phase type uses
    /// 255.
    /// </summary>
    public const int TOUTES_PHASES_CONFONDUES = 255;

    public const byte TYPE_NOMMAGE_GROUPES_AUCUN = 0;
    public const byte TYPE_NOMMAGE_GROUPES_LETTRES = 1;
    public const byte TYPE_NOMMAGE_GROUPES_CHIFFRES = 2;

    public const byte TYPE_ATTENTE_JOURNEE = 0;
    public const byte TYPE_ATTENTE_PHASE = 1;

    public const byte TYPE_ANNEE_ACTUELLE = 0;
    public const byte TYPE_ANNEE_PRECEDENTE = 1;

    /// <summary>
    /// Value 255 keeps this no-wait marker away from the waiting codes 0 and 1.
    /// </summary>
    public const byte TYPE_ATTENTE_AUCUNE = 255;

    public const byte TYPE_COUPURE_DATE_PRECISE = 0;
    public const byte TYPE_COUPURE_APRES_JOURNEE = 1;
    public const byte TYPE_COUPURE_APRES_TOUR = 2;

    public const byte TYPE_JOUR_DE_MATCH_NORMAL = 0;
    public const byte TYPE_JOUR_DE_MATCH_SECONDAIRE = 1;
    public const byte TYPE_JOUR_DE_MATCH_POULE = 2;
    public const byte TYPE_JOUR_DE_MATCH_CONFERENCE = 3;
    public const byte TYPE_JOUR_DE_MATCH_PLAYOFFS = 4;
    public const byte TYPE_JOUR_DE_MATCH_POULE_JOURNEE = 5;

    public const byte TYPE_ATTRIBUTION_JOUR_DE_MATCH_AUCUNE = 0;
    public const byte TYPE_ATTRIBUTION_JOUR_DE_MATCH_DUEL_IMPORTANT = 1;

    /// <summary>
    /// Value 255 lies outside the match-day kinds 0 to 5, so it cannot be confused with any of
    /// them.
    /// </summary>
    public const byte TYPE_JOUR_DE_MATCH_NIMPORTE = 255;

    public const byte TYPE_BRACKET_NOUVEAU_TOUR_GROUPE = 0;
    public const byte TYPE_BRACKET_NOUVEAU_TOUR_DUEL = 1;

    public const byte TYPE_BRACKET_POSITION_NORMALE = 0;

    /// <summary>
    /// Best-first is 5 while best-second to best-fifth are 1 to 4, so the rank does not equal the
    /// value; compare against the constants rather than doing arithmetic on them.
    /// </summary>
    public const byte TYPE_BRACKET_POSITION_MEILLEUR_PREMIER = 5;
    public const byte TYPE_BRACKET_POSITION_MEILLEUR_DEUXIEME = 1;
    public const byte TYPE_BRACKET_POSITION_MEILLEUR_TROISIEME = 2;
    public const byte TYPE_BRACKET_POSITION_MEILLEUR_QUATRIEME = 3;
    public const byte TYPE_BRACKET_POSITION_MEILLEUR_CINQUIEME = 4;
    public const byte TYPE_BRACKET_POSITION_TOUS_GROUPES_CONFONDUS = 6;
    public const byte TYPE_BRACKET_POSITION_COMPETITION_ID_EQUIPE = 7;

    public const byte TYPE_BRACKET_PROVENANCE_EQUIPE_PHASE = 0;
    public const byte TYPE_BRACKET_PROVENANCE_EQUIPE_TOUR_PRECEDENT = 1;
    public const byte TYPE_BRACKET_PROVENANCE_EQUIPE_PHASE_CONFERENCE = 2;
    public const byte TYPE_BRACKET_PROVENANCE_EQUIPE_AUTRE_COMPETITION = 3;
    public const byte TYPE_BRACKET_PROVENANCE_EQUIPE_FIXE = 4;
    public const byte TYPE_BRACKET_PROVENANCE_EQUIPE_PHASE_GROUPE = 5;
    public const byte TYPE_BRACKET_PROVENANCE_EQUIPE_PHASE_AUTRE_COMPETITION = 6;

    /// <summary>
    /// Progress markers use 150 for the first round and 255 for a finished phase.
    /// </summary>
    public const byte TYPE_AVANCEMENT_PHASE_PREMIER_TOUR = 150;
    public const byte TYPE_AVANCEMENT_PHASE_TERMINEE = 255;

    public const byte EQUIPE_QUALIFIEE_TYPE_STRICTE = 0;
    public const byte EQUIPE_QUALIFIEE_TYPE_POSITION_SUIVANTE = 1;
    public const byte EQUIPE_QUALIFIEE_TYPE_EQUIPE_TOUJOURS_QUALIFIEE = 2;

    /// <summary>
    /// Each value equals the number of seasons looked back, from 0 for the current season up to 4.
    /// </summary>
    public const byte EQUIPE_QUALIFIEE_TYPE_ANTERIORITE_SAISON_ACTUELLE = 0;
    public const byte EQUIPE_QUALIFIEE_TYPE_ANTERIORITE_SAISON_PRECEDENTE = 1;
    public const byte EQUIPE_QUALIFIEE_TYPE_ANTERIORITE_2_SAISONS_AVANT = 2;
    public const byte EQUIPE_QUALIFIEE_TYPE_ANTERIORITE_3_SAISONS_AVANT = 3;
    public const byte EQUIPE_QUALIFIEE_TYPE_ANTERIORITE_4_SAISONS_AVANT = 4;

    public const byte EQUIPE_QUALIFIEE_OPTIONNEL_NON = 0;
    public const byte EQUIPE_QUALIFIEE_OPTIONNEL_ORGANISATEUR_MEME_CONTINENT = 1;

    /// <summary>
    /// Group index i maps to LETTRES_GROUPES[i], so 0 gives "A" and 2 gives "C"; there are 26
    /// entries, and an index of 26 or more throws IndexOutOfRangeException.
    /// </summary>
    public static string[] LETTRES_GROUPES = new string[] {
            "A", "B", "C", "D", "E", "F", "G",
            "H", "I", "J", "K", "L", "M", "N",
            "O", "P", "Q", "R", "S", "T", "U",
            "V", "W", "X", "Y", "Z" };
}
}
