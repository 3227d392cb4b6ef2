/*
 * Turns achievement records into display text and icon paths, and passes newly earned achievement
 * keys on to Steam and the online standings. Many keys end in a number after a known prefix
 * (VICTOIRE_CHAMP_, VICTOIRE_COUPE_, SAISON_, CHAMPIONNAT_VICTOIRES_). Private parsers strip the
 * prefix and turn that number into a competition, a country or a count, looking competitions and
 * countries up in the initial database. The name and icon methods then use those results. Awarding
 * always goes through AjouterAchievment; the match-end and trophy helpers only build keys and call
 * it.
 */
using LibCONSTANTES.Achievements;
using LibDAO.Achievements;
using LibLOCA;
using LibMETIER.Achievements;
using LibTRANSVERSE.Helper;
using LibDAO.Competitions;
using System;
using System.Collections.Generic;
using System.IO;
using LibMETIER.Competitions;
using LibMETIER.Geographie;
using LibDAO.Geographie;
using LibSVC.Geographie;
using LibSVC.Competitions;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibSVC.Steam;
using System.Reflection;
using LibSVC.Online;
using LibCONSTANTES.Competitions;

namespace LibSVC.Achievements
{
    /// <summary>
    /// Stateless service: every member is static, and the only field is the constant used to label
    /// logged exceptions.
    /// </summary>
    public class Achievements_SVC
    {
        #region Variables
        /// <summary>
        /// Prefixed to the current method name in every Monitoring.Exception call, so logged errors
        /// show which class raised them.
        /// </summary>
        public const string nomClasse = "Achievements_SVC";
        #endregion

        #region Fonctions
        /// <summary>
        /// Permet de retourner la liste de tous les achievements
        /// </summary>
        /// <returns></returns>
        public static List<Achievement> RechercherTousLesAchievements()
        {
            // Straight pass-through to the data layer, with no filtering or ordering added here.
            return Achievements_DAO.RechercherTousLesAchievements();
        }

        /// <summary>
        /// Permet de retourner le nom d'un achievement
        /// </summary>
        /// <returns></returns>
        public static string GetNomDeLAchievement(string key)
        {
            // An unknown key yields null, and the method then returns an empty string instead of
            // failing.
            Achievement succes = Achievements_DAO.RechercherAchievementDepuisLaCle(key);

            // Index 0 of the pair holds the name; the description at index 1 is thrown away.
            if (succes != null)
                return GetNomDeLAchievement(succes)[0];
            else
                return "";
        }

        /// <summary>
        /// Permet de retourner le nom et la description d'un achievement
        /// </summary>
        /// <returns></returns>
        public static string[] GetNomDeLAchievement(Achievement achevement)
        {
            // Both slots start empty, so an unhandled TypeAchievement or an exception still
            // returns two usable strings.
            string[] tab = { "", "" };

            // If a call throws partway through, slots already filled keep their text, so the name
            // can be set while the description stays empty.
            try
            {
                // TypeAchievement chooses how the text is built: types 0 and 4 read fixed resource
                // keys, while types 1, 2 and 3 decode a number from the key.
                switch (achevement.TypeAchievement)
                {
                    case 0:
                        // The boolean selects the name resource key (true) or the description
                        // resource key (false) from the constants class.
                        tab[0] = Localisation.GetStringFromResources(Achievements_CONSTANTES.GetClePourLaLocalisation(achevement.Cle, true));
                        tab[1] = Localisation.GetStringFromResources(Achievements_CONSTANTES.GetClePourLaLocalisation(achevement.Cle, false));
                        break;

                    case 1:
                        // Requires a VICTOIRE_CHAMP_ key; any other key gives empty strings,
                        // because no competition is found.
                        tab[0] = GetDescriptionDeLAchievementChampionnat(achevement.Cle, true);
                        tab[1] = GetDescriptionDeLAchievementChampionnat(achevement.Cle, false);
                        break;

                    case 2:// Coupe
                        tab[0] = GetNomDeLAchievementCoupe(achevement.Cle, true);
                        tab[1] = GetNomDeLAchievementCoupe(achevement.Cle, false);
                        break;

                    case 3:// Saison
                        tab[0] = GetNomDeLAchievementSaison(achevement.Cle, true);
                        tab[1] = GetNomDeLAchievementSaison(achevement.Cle, false);
                        break;

                    // Mixed case: the name comes from a fixed resource, while the description is
                    // parsed from the key. That description is empty unless the key starts with
                    // SAISON_ or CHAMPIONNAT_VICTOIRES_.
                    case 5:
                        tab[0] = Localisation.GetStringFromResources(Achievements_CONSTANTES.GetClePourLaLocalisation(achevement.Cle, true));
                        tab[1] = GetNomDeLAchievementSaison(achevement.Cle, false);
                        break;

                    case 4:
                        tab[0] = Localisation.GetStringFromResources(Achievements_CONSTANTES.GetClePourLaLocalisation(achevement.Cle, true));
                        tab[1] = Localisation.GetStringFromResources(Achievements_CONSTANTES.GetClePourLaLocalisation(achevement.Cle, false));
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so callers always get the array back.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return tab;
        }

        /// <summary>
        /// Permet de retourner le contenu d'un achievement de type championnats joueur
        /// </summary>
        /// <returns></returns>
        private static string GetDescriptionDeLAchievementChampionnat(string key, bool nom)
        {
            string retour = "";

            // A null result means the key did not match VICTOIRE_CHAMP_, the id was 0 or less, or
            // the lookup found nothing. In each case the empty string is returned.
            Competition ch = GetCompetitionFromAchievement(key);

            if (ch != null)
            {
                // The localized template holds the placeholder #c1, which is replaced by the
                // competition name.
                retour = Localisation.GetStringFromResources(nom ? "ACHIEVEMENT_NAME_VICTOIRE_CHAMP" : "ACHIEVEMENT_VICTOIRE_CHAMP").Replace("#c1", ch.NomCompetition);
            }

            return retour;
        }

        /// <summary>
        /// Permet de retourner le contenu d'un achievement sur les saisons du joueur
        /// </summary>
        /// <returns></returns>
        private static string GetNomDeLAchievementSaison(string key, bool nom)
        {
            string retour = "";

            // The key must be strictly longer than the prefix, so at least one character follows
            // it. For example, "SAISON_5" gives the suffix "5".
            if (key.Length > "SAISON_".Length && key.Substring(0, "SAISON_".Length) == "SAISON_")
            {
                string nb = key.Substring("SAISON_".Length, key.Length - "SAISON_".Length);

                // Convert.ToInt32 throws FormatException on a non-numeric suffix. That exception
                // reaches the try block in GetNomDeLAchievement.
                int nbSaison = Convert.ToInt32(nb);

                // A count of exactly 1 uses its own singular resource. Other counts fill #nb, so
                // "SAISON_10" produces text containing "10".
                if (nbSaison == 1)
                    retour = Localisation.GetStringFromResources(nom ? "ACHIEVEMENT_NAME_SAISON_1" : "ACHIEVEMENT_SAISON_1");
                else
                    retour = Localisation.GetStringFromResources(nom ? "ACHIEVEMENT_NAME_SAISON_X" : "ACHIEVEMENT_SAISON_X").Replace("#nb", nbSaison + "");
            }
            else if (key.Length > "CHAMPIONNAT_VICTOIRES_".Length && key.Substring(0, "CHAMPIONNAT_VICTOIRES_".Length) == "CHAMPIONNAT_VICTOIRES_")
            {
                // For example, "CHAMPIONNAT_VICTOIRES_3" yields "3", which is inserted into the
                // #nb placeholder below.
                string nb = key.Substring("CHAMPIONNAT_VICTOIRES_".Length, key.Length - "CHAMPIONNAT_VICTOIRES_".Length);

                int nbChamps = Convert.ToInt32(nb);

                retour = Localisation.GetStringFromResources(nom ? "ACHIEVEMENT_NAME_XCHAMPIONSHIPS" : "ACHIEVEMENT_XCHAMPIONSHIPS").Replace("#nb", nbChamps + "");
            }

            return retour;
        }

        /// <summary>
        /// Permet de retourner le contenu d'un achievement de type Coupe
        /// </summary>
        /// <returns></returns>
        private static string GetNomDeLAchievementCoupe(string key, bool nom)
        {
            string retour = "";

            Pays p = GetPaysFromAchievementCoupe(key);

            if (p != null)
            {
                // No placeholder here: the country name is appended in parentheses after the
                // localized text.
                retour = Localisation.GetStringFromResources(nom ? "ACHIEVEMENT_NAME_VICTOIRE_COUPE" : "ACHIEVEMENT_VICTOIRE_COUPE") + " (" + p.NomPays + ")";
            }

            return retour;
        }

        private static Pays GetPaysFromAchievementCoupe(string key)
        {
            Pays p = null;

            // For example, "VICTOIRE_COUPE_12" passes this check and yields country id 12.
            if (key.Length > "VICTOIRE_COUPE_".Length && key.Substring(0, "VICTOIRE_COUPE_".Length) == "VICTOIRE_COUPE_")
            {
                string id = key.Substring("VICTOIRE_COUPE_".Length, key.Length - "VICTOIRE_COUPE_".Length);

                int id_pays = Convert.ToInt32(id);

                // Ids of zero or below skip the database lookup and return null.
                if (id_pays > 0)
                    p = Pays_DAO.RechercherPaysParIdDansLaBDDInitiale(id_pays);
            }

            return p;
        }

        private static Competition GetCompetitionFromAchievement(string key)
        {
            Competition ch = null;

            // Keys such as "SECOND_CHAMP_42", built for second places, fail this prefix check and
            // give no competition.
            if (key.Length > "VICTOIRE_CHAMP_".Length && key.Substring(0, "VICTOIRE_CHAMP_".Length) == "VICTOIRE_CHAMP_")
            {
                string id = key.Substring("VICTOIRE_CHAMP_".Length, key.Length - "VICTOIRE_CHAMP_".Length);

                int id_ch = Convert.ToInt32(id);

                // Reads from the initial database by id; the result may still be null if the id is
                // unknown.
                if (id_ch > 0)
                    ch = Championnats_DAO.RechercherChampionnatParIdDansLaBDDInitiale(id_ch);

            }

            return ch;
        }

        /// <summary>
        /// Permet de retourner les sources des images (icone de l'achievement / icone du drapeau)
        /// </summary>
        /// <returns>Tuple du type : icone achievement / icone du drapeau</returns>
        public static Tuple<string, string> GetSourcesImageFromAchievement(Achievement achievement)
        {
            // The second path, the flag, stays empty unless a country is found.
            string icone = "";
            string icone2 = "";

            // Keyed on TypeIcone, which is a separate field from the TypeAchievement used for the
            // text.
            switch (achievement.TypeIcone)
            {
                case 1:// Championnat
                case 5:// New Trophy
                    // Generic competition icon, used when the key yields no competition; it is
                    // replaced below when one is found.
                    icone = Competitions_SVC.RechercherIconeTypeCompetition(0, 0, 0);

                    Competition c = GetCompetitionFromAchievement(achievement.Cle);
                    if (c != null)
                    {
                        // Only competitions with a positive country id get a flag.
                        if (c.ChampionnatPays > 0)
                            icone2 = Pays_SVC.GetDrapeauLink(Pays_DAO.RechercherPaysParIdDansLaBDDInitiale(c.ChampionnatPays).Abrev);

                        icone = Competitions_SVC.RechercherIconeTypeCompetition(c.Id, c.TypeCompetition, c.ChampionnatPays);
                    }

                    break;

                case 2:// Coupe
                    Pays p = GetPaysFromAchievementCoupe(achievement.Cle);
                    if (p != null)
                        icone2 = Pays_SVC.GetDrapeauLink(p.Abrev);

                    // The cup icon is requested with country id 0 when the key names no country.
                    icone = Competitions_SVC.RechercherIconeTypeCompetition(0, Competitions_CONSTANTES.TYPE_COMPETITION_CLUB_COUPE, p != null ? p.Id : 0);

                    break;
                case 0://General
                    // Types 0, 3, 4, 6 and 7 use fixed PNG files under images/decor/achievements,
                    // resolved from the folder of the executing assembly. An unlisted TypeIcone
                    // leaves both paths empty.
                    icone = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/" + "images/decor/achievements/achievement_0.png";
                    break;
                case 3://Saison
                    icone = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/" + "images/decor/achievements/achievement_3.png";
                    break;
                case 4://Meeting
                    icone = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/" + "images/decor/achievements/achievement_4.png";
                    break;
                case 6://Meeting Small
                    icone = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/" + "images/decor/achievements/achievement_5.png";
                    break;
                case 7://4K
                    icone = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/" + "images/decor/achievements/achievement_7.png";
                    break;
            }

            return new Tuple<string, string>(icone, icone2);

        }

        /// <summary>
        /// Permet de mettre l'achievement correspondant à la key passée
        /// </summary>
        /// <returns></returns>
        public static void AjouterAchievment(string key)
        {
            try
            {
                // Steam is called first. If it throws, the online standings call is skipped,
                // because both share one try block.
                Steam_SVC.AjouterAchievment(key);

                OnlineStandings_SVC.AjouterUnSucces(true, key);
            }
            catch (System.Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Permet d'ajouter l'achievement de type championnats
        /// </summary>
        /// <returns></returns>
        public static void AjouterAchievmentNouveauTrophe(int id_championnat, int position, int pays_id, int sexe)
        {
            try
            {
                // Every position other than 2 keeps "VICTOIRE". For example, id 42 at position 2
                // gives "SECOND_CHAMP_42", and at position 3 gives "VICTOIRE_CHAMP_42".
                string n1 = "VICTOIRE";
                if (position == 1)
                    n1 = "VICTOIRE";
                else if (position == 2)
                    n1 = "SECOND";

                string n2 = "";
                string n3 = "";

                n2 = "CHAMP";
                n3 = id_championnat + "";

                AjouterAchievment(n1 + "_" + n2 + "_" + n3);

                // Only first place also grants the general VICTOIRE_CHAMPIONNAT key.
                if (position == 1)
                    AjouterAchievment("VICTOIRE_CHAMPIONNAT");
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Permet d'ajouter l'achievement correspondant à l'état du match
        /// </summary>
        /// <returns></returns>
        public static void AjouterAchievementFinDematch(MatchJoue Parent)
        {
            try
            {
                // Matches with UserId 10, or with EtatDuMatch 50 or 51, grant nothing.
                if (Parent.UserId != 10 && Parent.EtatDuMatch != 50 && Parent.EtatDuMatch != 51)
                {
                    int pointsHome = Parent.Score.GetPointsHome();
                    int pointsAway = Parent.Score.GetPointsAway();

                    // For UserId 1 the two scores are swapped, so the checks below compare from
                    // the away side's point of view.
                    if (Parent.UserId == 1)
                    {
                        pointsHome = Parent.Score.GetPointsAway();
                        pointsAway = Parent.Score.GetPointsHome();
                    }

                    // Only wins are rewarded; draws and losses add nothing.
                    if (pointsHome > pointsAway)
                    {
                        AjouterAchievment("VICTOIRE_MATCH");

                        // The margin checks are independent. A 35-point win grants VICTOIRE_MATCH,
                        // VICTOIRE_30PTS and VICTOIRE_20PTS, while a 25-point win grants only the
                        // first and last.
                        if (pointsHome - pointsAway > 30)
                        {
                            AjouterAchievment("VICTOIRE_30PTS");
                        }

                        if (pointsHome - pointsAway > 20)
                        {
                            AjouterAchievment("VICTOIRE_20PTS");
                        }
                        else if (pointsHome - pointsAway < 2)
                        {
                            AjouterAchievment("VICTOIRE_1PT");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #region FUNC LOCAL
        /// <summary>
        /// Permet de créer l'emplacement des achievements en local sur le PC
        /// </summary>
        /// <returns></returns>
        public static void CreerLesAchievementsEnLocal()
        {
            try
            {
                // The folder is created first so the copy below has somewhere to go. An existing
                // database file is never overwritten. The source success.db is resolved against
                // the current working directory, not the assembly folder.
                if (!Directory.Exists(Achievements_CONSTANTES.GetDossierAchievements()))
                    Directory.CreateDirectory(Achievements_CONSTANTES.GetDossierAchievements());

                //Copie de la base des achievements si elle n'est pas présente
                if (!File.Exists(Achievements_CONSTANTES.GetLienAchievements()))
                    File.Copy(Path.GetFullPath("Database") + "/" + "success.db", Achievements_CONSTANTES.GetLienAchievements());
            }
            catch (Exception ex)
            {
                // Errors from directory creation or the copy are logged and not rethrown, so
                // startup continues without the local database.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion
        #endregion
    }
}
