/*
 * Provides the byte codes for achievement types, icon kinds and categories, and the fixed string
 * keys that name individual achievements. It also has helpers that build keys for achievements
 * tied to a championship, a country's cup, a season count or a winning streak, and for their
 * localisation lookups. The database path is built from Options_CONSTANTES.dossierMesDocuments
 * each time it is asked for, so it follows any change to that folder.
 */
using LibCONSTANTES.Options;

namespace LibCONSTANTES.Achievements
{
    public class Achievements_CONSTANTES
    {
        public const byte TYPE_NOM_EXACT = 0;
        public const byte TYPE_CHAMPIONNAT = 1;
        public const byte TYPE_COUPE = 2;
        public const byte TYPE_SAISON = 3;
        public const byte TYPE_CONTRAT = 4;
        public const byte TYPE_VICTOIRES_CONSECUTIVES = 5;

        public const byte TYPE_ICONE_RECOMPENSE_INDIVIDUELLE = 0;
        public const byte TYPE_ICONE_CHAMPIONNAT_VICTOIRE = 1;
        /// <summary>
        /// Icon codes are not declared in numeric order: the runner-up icon is 5, and 2 to 4 follow
        /// it.
        /// </summary>
        public const byte TYPE_ICONE_CHAMPIONNAT_SECOND = 5;
        public const byte TYPE_ICONE_COUPE_VICTOIRE = 2;
        public const byte TYPE_ICONE_SAISON = 3;
        public const byte TYPE_ICONE_CONTRAT = 4;
        public const byte TYPE_ICONE_RESULTAT_MATCH = 6;
        public const byte TYPE_ICONE_DECOUVERTE_JEU = 7;

        public const byte CATEGORIE_RECOMPENSES_INDIVIDUELLES = 0;
        public const byte CATEGORIE_RECOMPENSES_COLLECTIVES = 1;
        public const byte CATEGORIE_MANAGEMENT = 2;
        public const byte CATEGORIE_DIVERS = 3;

        /// <summary>
        /// The string value, not the constant name, is the key; several differ, such as
        /// ACHIEVEMENT_LICENCIER_JOUEUR being "FIRE_PLAYER" and ACHIEVEMENT_MVP_COMPETITION being
        /// "MVP_ANNEE".
        /// </summary>
        public const string ACHIEVEMENT_SE_FAIRE_LICENCIER = "LICENCIE";
        public const string ACHIEVEMENT_RENOUVELLEMMENT = "RENOUVELLEMENT";
        public const string ACHIEVEMENT_RECRUTER_JOUEUR = "RECRUTEMENT";
        public const string ACHIEVEMENT_LICENCIER_JOUEUR = "FIRE_PLAYER";
        public const string ACHIEVEMENT_TRADER_JOUEUR = "TRADE";
        public const string ACHIEVEMENT_GAGNER_UN_MATCH = "VICTOIRE_MATCH";

        public const string ACHIEVEMENT_VICTOIRE_30_PTS = "VICTOIRE_30PTS";
        public const string ACHIEVEMENT_VICTOIRE_20_PTS = "VICTOIRE_20PTS";
        public const string ACHIEVEMENT_VICTOIRE_1_PT = "VICTOIRE_1PT";
        public const string ACHIEVEMENT_MEILLEUR_5_ANNEE = "M5_ANNEE";
        public const string ACHIEVEMENT_MEILLEUR_5_COMPETITION_INTERNATIONALE = "M5_COMPETITION_INTERNATIONALE";
        public const string ACHIEVEMENT_SECOND_5_ANNEE = "M52_ANNEE";
        public const string ACHIEVEMENT_TROISIEME_5_ANNEE = "M53_ANNEE";
        public const string ACHIEVEMENT_MEILLEUR_5_JOURNEE = "M5_JOURNEE";
        public const string ACHIEVEMENT_MEILLEUR_5_MOIS = "M5_MOIS";
        public const string ACHIEVEMENT_MEILLEUR_5_SEMAINE = "M5_SEMAINE";
        public const string ACHIEVEMENT_MVP_COMPETITION_INTERNATIONALE = "MVP_COMPETITION_INTERNATIONALE";
        public const string ACHIEVEMENT_MVP_SEMAINE = "MVP_SEMAINE";
        public const string ACHIEVEMENT_MVP_MOIS = "MVP_MOIS_CHAMP";
        public const string ACHIEVEMENT_MVP_COMPETITION = "MVP_ANNEE";
        public const string ACHIEVEMENT_6EME_HOMME = "MVP_6HOMME";
        public const string ACHIEVEMENT_MEILLEUR_DEFENSEUR = "MVP_DEFENSEUR_ANNEE";
        public const string ACHIEVEMENT_MEILLEUR_JEUNE = "MVP_JEUNE_ANNEE";
        public const string ACHIEVEMENT_MEILLEUR_JEUNE_MOIS = "MVP_JEUNE_MOIS";
        public const string ACHIEVEMENT_MEILLEUR_JEUNE_INTERNATIONAL = "MVP_JEUNE_COMPETITION_INTERNATIONALE";

        public const string ACHIEVEMENT_DOUBLE_COUPE_CHAMPIONNAT = "DOUBLE_COUPE_CHAMPIONNAT";

        public const string ACHIEVEMENT_MEILLEUR_COACH_COMPETITION = "MEILLEUR_COACH_COMPETITION";
        public const string ACHIEVEMENT_MEILLEUR_COACH_COMPETITION_INTERNATIONALE = "MEILLEUR_COACH_COMPETITION_INTERNATIONALE";

        public const string ACHIEVEMENT_PREMIER_LOGO_GENERE = "EDITION_LOGO_EQUIPE";

        public const string ACHIEVEMENT_SERIE_VICTOIRES_5 = "SERIE_VICTOIRES_5";
        public const string ACHIEVEMENT_SERIE_VICTOIRES_15 = "SERIE_VICTOIRES_15";

        public const string ACHIEVEMENT_LE_SELECTIONNEUR = "LE_SELECTIONNEUR";
        public const string ACHIEVEMENT_COACH_JO = "COACH_COMPETITION_JO";

        public const string ACHIEVEMENT_TANT_PIS = "TANT_PIS"; 

        public const string ACHIEVEMENT_HOSPICE = "HOSPICE"; 

        /// <summary>
        /// Appends the championship id to a fixed prefix, so id 3 gives "VICTOIRE_CHAMP_3".
        /// </summary>
        public static string GetAchievementVictoireChampionnat(int id_championnat)
        {
            return "VICTOIRE_CHAMP_"+id_championnat;            
        }

        public static string GetAchievementSecondChampionnat(int id_championnat)
        {
            return "SECOND_CHAMP_" + id_championnat;   
        }

        /// <summary>
        /// Keyed by country id rather than by competition, so each country has one cup key, such as
        /// "VICTOIRE_COUPE_12" for id 12.
        /// </summary>
        public static string GetAchievementVictoireCoupe(int id_pays)
        {
            return "VICTOIRE_COUPE_" + id_pays;
        }

        /// <summary>
        /// Builds the localisation key for an achievement's text: with nom true, "LICENCIE" becomes
        /// "ACHIEVEMENT_NAME_LICENCIE", and with false it becomes "ACHIEVEMENT_LICENCIE".
        /// </summary>
        public static string GetClePourLaLocalisation(string nom_achievement, bool nom)
        {
            return "ACHIEVEMENT_" + (nom ? "NAME_" : "") + nom_achievement;
        }

        /// <summary>
        /// The number is appended as it stands, so a negative difference gives a key such as
        /// "SAISON_-1".
        /// </summary>
        public static string GetAchievementSaison(int  diff_saison)
        {
            return "SAISON_" + diff_saison;
        }

        /// <summary>
        /// Counts championship wins over seasons, so 3 gives "CHAMPIONNAT_VICTOIRES_3".
        /// </summary>
        public static string GetAchievementRepeat(int nb_saisons)
        {
            return "CHAMPIONNAT_VICTOIRES_" + nb_saisons;
        }

        public const string NAME_DATABASE_ACHIEVEMENT = "success";

        /// <summary>
        /// Combines the folder with NAME_DATABASE_ACHIEVEMENT, giving "&lt;documents
        /// folder&gt;/Achievements/success.db" with forward slashes.
        /// </summary>
        public static string GetLienAchievements()
        {
            return GetDossierAchievements() + "/" + NAME_DATABASE_ACHIEVEMENT + ".db";
        }

        public static string GetDossierAchievements()
        {
            return Options_CONSTANTES.dossierMesDocuments + "/Achievements";
        }
    }
}
