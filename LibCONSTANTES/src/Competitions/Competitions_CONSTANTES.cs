/*
 * Integer IDs for specific competitions, plus small codes for championship type, competition type,
 * age category, association, promotion mode and salary cap. Codes in different groups reuse the
 * same values, so each one only has meaning next to the field it describes.
 */
namespace LibCONSTANTES.Competitions
{
public class Competitions_CONSTANTES
{
    public const int ID_NBA = 44;
    public const int ID_EUROLEAGUE = 47;
    public const int ID_EUROCUP = 49;
    public const int ID_EUROCHALLENGE = 50;
    public const int ID_NCAA = 71;

    public const int ID_JO_MASC = 10011;
    public const int ID_JO_FEM = 10012;
    public const int ID_CDM_MASC = 10009;
    public const int ID_CDM_FEM = 10010;

    /// <summary>
    /// Championship types are signed ints, so youth can take -1 below the pro value 0.
    /// </summary>
    public const int TYPE_CHAMPIONNAT_PRO = 0;
    public const int TYPE_CHAMPIONNAT_JEUNE = -1;
    public const int TYPE_CHAMPIONNAT_ESPOIR = 1;

    public const byte TYPE_COMPETITION_NORMALE = 0;
    public const byte TYPE_COMPETITION_AMICALE = 2;
    public const byte TYPE_COMPETITION_TOURNOI_QUALIFICATION = 3;
    public const byte TYPE_COMPETITION_CLUB_COUPE = 50;

    public const byte TYPE_CATEGORIE_AGE_SENIOR = 0;
    public const byte TYPE_CATEGORIE_AGE_JEUNES = 1;

    public const byte TYPE_ASSOCIATION_AUCUNE = 0;
    public const byte TYPE_ASSOCIATION_EST_ESPOIR_ASSOCIE = 1;
    public const byte TYPE_ASSOCIATION_EST_COMPETITION_SECONDAIRE = 2;
    public const byte TYPE_ASSOCIATION_EST_TOURNOI_QUALIFICATION = 3;

    public const byte TYPE_PROMU_SAISON_REGULIERE = 0;
    public const byte TYPE_PROMU_PLAYOFFS = 1;
    public const byte TYPE_PROMU_AUCUNE = 2;

    public const byte SALARY_CAP_AUCUN = 0;
    public const byte SALARY_CAP_SOFT = 1;
    public const byte SALARY_CAP_HARD = 2;
    
    /// <summary>
    /// The shown club competition IDs (44 to 71) lie below this bound, and every shown
    /// national-team ID (10009 to 10024) lies above it.
    /// </summary>
    public const int ID_MAX_CHAMPIONNAT_CLUB = 10000;
    public const int ID_CHAMPIONNAT_OCEANIE_MASCULIN = 10023;
    public const int ID_CHAMPIONNAT_OCEANIE_FEMININ = 10024;
}
}
