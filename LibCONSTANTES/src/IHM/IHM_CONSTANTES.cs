/*
 * Shared interface constants and layout helpers for the game's screens. String keys name pages and
 * actions, and byte codes pick statistic display modes and grammatical gender and number. The
 * height constants are the breakpoints that the sizing functions test in descending order,
 * returning the value of the first threshold met. The text helpers take a CultureInfo and branch
 * on its two-letter language code: GetColon picks colon spacing, and ReplaceOrdinalNumber finds
 * #ordinal tokens in a string and hands each to GetOrdinalNumber, which dispatches to one private
 * suffix builder per language.
 */
using System;
using System.Globalization;
using LibCONSTANTES.Geographie;

namespace LibCONSTANTES.IHM
{
    /// <summary>
    /// Being a static class lets ReplaceOrdinalNumber be declared as an extension method on String.
    /// </summary>
    public static class IHM_CONSTANTES
    {
        /// <summary>
        /// Each of these two keys holds a string equal to its own identifier.
        /// </summary>
        public const string AfficherLaDraft = "AfficherLaDraft";
        public const string JouerUnMatch = "JouerUnMatch";

        public const Int32 TAG_OPTIONS_ACTIVER_TUTOS = 15;
        public const Int32 NB_RESULTS_MAX_SEARCH = 10000;
        public const Int32 DELAI_AFFICHAGE_BULLE_AIDE = 40;

        /// <summary>
        /// Height breakpoints listed from largest to smallest; the sizing helpers below compare
        /// against them in that order and return on the first match, so the order of their if tests
        /// matters.
        /// </summary>
        public const Int16 HEIGHT_EXTRA_BIG = 1400;
        public const Int16 HEIGHT_BIG = 1200;
        public const Int16 HEIGHT_NORMAL = 1050;
        public const Int16 HEIGHT_1 = 1024;
        public const Int16 HEIGHT_2 = 900;
        public const Int16 HEIGHT_3 = 720;

        
        /// <summary>
        /// Hyperlink tags are spaced apart: 0 for none, and 10 and 100 for own team and own coach.
        /// </summary>
        public const Int32 TAG_HYPERLINK_AUCUN = 0;
        public const Int32 TAG_HYPERLINK_MON_EQUIPE = 10;
        public const Int32 TAG_HYPERLINK_MON_COACH = 100;

        /// <summary>
        /// Page type keys. Each value is distinct, and C# string comparison is case-sensitive by
        /// default, so the mixed-case "tactique_comPosition" must be matched exactly.
        /// </summary>
        public const String TYPE_PAGE_ACCUEIL = "accueil";
        public const String TYPE_PAGE_CHARGER = "charger";
        public const String TYPE_PAGE_CHOISIR_EQUIPE = "choisir_equipe";
        public const String TYPE_PAGE_CREER_EQUIPE = "creer_equipe";
        public const String TYPE_PAGE_NOUVELLE_PARTIE = "nouvelle_partie";
        public const String TYPE_PAGE_OPTIONS = "options";
        public const String TYPE_PAGE_CREDITS = "credits";
        public const String TYPE_PAGE_TUTORIELS = "tutoriels";
        public const String TYPE_PAGE_ACHIEVEMENTS = "achievements";
        public const String TYPE_PAGE_CALENDRIER_EQUIPE = "calendrier_equipe";
        public const String TYPE_PAGE_CALENDRIER_CHAMPIONNAT = "calendrier_championnat";
        public const String TYPE_PAGE_FICHE_COACH = "fiche_coach";
        public const String TYPE_PAGE_RECHERCHER_CLUB = "rechercher_club";
        public const String TYPE_PAGE_PALMARES_COACH = "palmares_coach";
        public const String TYPE_PAGE_RECOMPENSES_COACH = "recompenses_coach";
        public const String TYPE_PAGE_RECOMPENSES_COMPETITION = "recompenses_competition";
        public const String TYPE_PAGE_DRAFTS = "drafts_competition";
        public const String TYPE_PAGE_RECORDS_COMPETITION = "records_competition";
        public const String TYPE_PAGE_CONTRAT_ENVOYER_NBA = "contrat_envoyer_nba";
        public const String TYPE_PAGE_CONTRAT_ENVOYER_AUTRE = "contrat_envoyer_autre";
        public const String TYPE_PAGE_CONTRAT_ENVOYER = "contrat_envoyer";
        public const String TYPE_PAGE_ENVOYER_OFFRE_ACHAT = "envoyer_offre_achat";
        public const String TYPE_PAGE_ENVOYER_OFFRE_PRET = "envoyer_offre_pret";
        public const String TYPE_PAGE_ENVOYER_TRANSFERT = "envoyer_transfert";
        public const String TYPE_PAGE_TRANSFERT = "page_transfert";
        public const String TYPE_PAGE_MESSAGERIE = "messagerie";
        public const String TYPE_PAGE_NBA_ENVOYER_TRADE = "nba_envoyer_trade";
        public const String TYPE_PAGE_NBA_AJOUTER_CONDITION_TRADE = "ajouter_condition_trade";
        public const String TYPE_PAGE_NBA_RESUME_DRAFT = "nba_resume_draft";
        public const String TYPE_PAGE_COUPES = "coupes";
        public const String TYPE_PAGE_ENTRAINEMENT = "entrainement";
        public const String TYPE_PAGE_EQUIPE_CONTRATS = "contrats_equipe";
        public const String TYPE_PAGE_FINANCE = "finance";
        public const String TYPE_PAGE_MODIFIER_OBJECTIF = "modifier_objectif";
        public const String TYPE_PAGE_SATISFACTION = "satisfaction";
        public const String TYPE_PAGE_EQUIPE_SALLE = "equipe_salle";
        public const String TYPE_PAGE_SALLE_AFFLUENCES = "salle_affluences";
        public const String TYPE_PAGE_STAFF = "staff";        
        public const String TYPE_PAGE_TACTIQUE_COMPOSITION = "tactique_comPosition";
        public const String TYPE_PAGE_TACTIQUES_EQUIPE = "tactiques_equipe";
        public const String TYPE_PAGE_GENERER_LOGO = "generer_logo_equipe";
        public const String TYPE_PAGE_SELECTIONNABLES = "selectionnables";
        public const String TYPE_PAGE_JOUEURS = "joueurs";
        public const String TYPE_PAGE_JOUEURS_AUTRE_EQUIPE = "joueurs_equipe";
        public const String TYPE_PAGE_PALMARES_EQUIPE = "palmares_equipe";
        public const String TYPE_PAGE_CLASSEMENTS_EQUIPE = "classements_equipe";
        public const String TYPE_PAGE_RECORDS_EQUIPE = "records_equipe";
        public const String TYPE_PAGE_CARRIERE_JOUEUR = "carriere_joueur";
        public const String TYPE_PAGE_COMPARAISON_JOUEURS = "comparaison_joueurs";
        public const String TYPE_PAGE_RECHERCHE_JOUEUR = "recherche_joueur";
        public const String TYPE_PAGE_MES_JOUEURS = "joueurs_team";
        public const String TYPE_PAGE_MA_SELECTION = "my_selection";
        public const String TYPE_PAGE_PROSPECTS = "prospects";
        public const String TYPE_PAGE_OBSERVER = "observer_joueur";
        public const String TYPE_PAGE_SYSTEMES = "tactique_systemes";
        public const String TYPE_PAGE_DETAILS_JOUEUR = "details_joueurs";
        public const String TYPE_PAGE_APPELER_JOUEUR = "call_player";
        public const String TYPE_PAGE_INVITER_JOUEUR_VISITER_INFRASTRUCTURS = "invitation_visite_infrastructures";
        public const String TYPE_PAGE_RENDRE_VISITE_JOUEUR = "visit_player";
        public const String TYPE_PAGE_RECORDS_JOUEUR = "records_joueur";
        public const String TYPE_PAGE_STATISTIQUES_DETAILLEES = "statistiques_detaillees_joueur";
        public const String TYPE_PAGE_MATCH = "match";
        public const String TYPE_PAGE_MATCH_STATS = "match_stats";
        public const String TYPE_PAGE_MATCH_STATS_EQUIPE = "page_match_stats_equipe";
        public const String TYPE_PAGE_MATCH_LISTE_COMMENTAIRES = "page_match_liste_commentaires";
        public const String TYPE_PAGE_MATCH_COMPARAISON_STATS = "page_match_comparaison_stats";
        public const String TYPE_PAGE_MATCH_EVOLUTION_SCORE = "page_match_evolution_score";
        public const String TYPE_PAGE_MATCH_LOG_ACTIONS = "page_match_log_actions";
        public const String TYPE_PAGE_MATCH_TOPS = "page_match_tops";
        public const String TYPE_PAGE_MATCH_TACTIQUES_DEFENSIVES = "page_match_tactiques_defensives";
        public const String TYPE_PAGE_MATCH_TACTIQUES_OFFENSIVES = "page_match_tactiques_offensives";
        public const String TYPE_PAGE_MATCH_RESULTATS_AUTRES_MATCHS = "page_match_resultats_autres_matchs";
        public const String TYPE_PAGE_MATCH_CLASSEMENT_EN_DIRECT = "page_match_classement_en_direct";
        public const String TYPE_PAGE_MATCH_PROCHAIN_SYSTEME = "page_match_prochain_systeme";
        public const String TYPE_PAGE_MATCH_RECAPITULATIF = "page_match_recapitulatif";
        public const String TYPE_PAGE_MATCH_CHANGE_ROSTER = "page_match_change_roster";
        public const String TYPE_PAGE_MATCH_FORME = "page_match_forme";
        public const String TYPE_PAGE_MATCH_EFFECTIF = "page_match_effectif";
        public const String TYPE_PAGE_MODDING = "modding";

        /// <summary>
        /// Resource paths use forward slashes and carry no file extension or trailing slash.
        /// </summary>
        public const String CHEMIN_IMAGE_RESSOURCE = "images/decor/logos";
        public const String CHEMIN_IMAGE_LOGO = "images/logos/Clubs";
        public const String CHEMIN_IMAGE_PHOTO_JOUEUR = "images/photos";
        public const String CHEMIN_BACKGROUND_RESSOURCE = "images/design/background";

        /// <summary>
        /// 0 selects averaged statistics and 1 cumulated ones.
        /// </summary>
        public const byte TYPE_AFFICHAGE_STATISTIQUES_MOYENNES = 0;
        public const byte TYPE_AFFICHAGE_STATISTIQUES_CUMULEES = 1;

        /// <summary>
        /// Grammatical subject codes; the language builders switch on these, and
        /// ReplaceOrdinalNumber maps the token codes FS, FP, MS and MP onto them.
        /// </summary>
        public const byte TYPE_SUJET_MASCULIN_SINGULIER = 0;
        public const byte TYPE_SUJET_MASCULIN_PLURIEL = 1;
        public const byte TYPE_SUJET_FEMININ_SINGULIER = 2;
        public const byte TYPE_SUJET_FEMININ_PLURIEL = 3;

        #region Fonctions techniques

        /// <summary>
        /// Falls through the breakpoints from the largest: a height of 1080 fails 1400 and 1200 but
        /// meets 1050, giving 20, and anything under 900 gets 15.
        /// </summary>
        public static double RechercherValeurPaddingEnFonctionDeLaResolution(double height_reso)
        {
            if (height_reso >= HEIGHT_EXTRA_BIG)
                return 25;
            else if (height_reso >= HEIGHT_BIG)
                return 23;
            else if (height_reso >= HEIGHT_NORMAL)
                return 20;
            else if (height_reso >= HEIGHT_1)
                return 18;
            else if (height_reso >= HEIGHT_2)
                return 16;
            else
                return 15;
        }

        /// <summary>
        /// Every branch returns 10, so the result is 10 for any height.
        /// </summary>
        public static double RechercherValeurPaddingSmallEnFonctionDeLaResolution(double height_reso)
        {
            if (height_reso >= HEIGHT_NORMAL)
                return 10;
            else if (height_reso >= HEIGHT_1)
                return 10;
            else if (height_reso >= HEIGHT_2)
                return 10;
            else
                return 10;
        }

        /// <summary>
        /// Only the two largest breakpoints change the result: 20 from 1400, 15 from 1200, and 10
        /// for any height below 1200.
        /// </summary>
        public static double RechercherValeurEcartControlesEnFonctionDeLaResolution(double height_reso)
        {
            if (height_reso >= HEIGHT_EXTRA_BIG)
                return 20;
            else if (height_reso >= HEIGHT_BIG)
                return 15;
            else if (height_reso >= HEIGHT_NORMAL)
                return 10;
            else if (height_reso >= HEIGHT_1)
                return 10;
            else if (height_reso >= HEIGHT_2)
                return 10;
            else
                return 10;
        }

        /// <summary>
        /// Starts at HEIGHT_NORMAL, so heights of 1200 or more share the value 8 with 1050; for
        /// example 1000 meets 900 and gives 6.
        /// </summary>
        public static double RechercherValeurCornerRadiusEnFonctionDeLaResolution(double height_reso)
        {
            if (height_reso >= IHM_CONSTANTES.HEIGHT_NORMAL)
                return 8;
            else if (height_reso >= IHM_CONSTANTES.HEIGHT_1)
                return 7;
            else if (height_reso >= IHM_CONSTANTES.HEIGHT_2)
                return 6;
            else
                return 5;
        }

        /// <summary>
        /// Uses the same breakpoints as the plain corner radius, with each result 2 larger, from 10
        /// down to 7.
        /// </summary>
        public static double RechercherValeurCornerRadiusTextBoxEnFonctionDeLaResolution(double height_reso)
        {
            if (height_reso >= IHM_CONSTANTES.HEIGHT_NORMAL)
                return 10;
            else if (height_reso >= IHM_CONSTANTES.HEIGHT_1)
                return 9;
            else if (height_reso >= IHM_CONSTANTES.HEIGHT_2)
                return 8;
            else
                return 7;
        }

        /// <summary>
        /// Tests a width rather than a height, with thresholds written inline; 1700 and 1500 both
        /// give 330, so a width of 1600 or 1920 gets 330 and 1024 gets 230.
        /// </summary>
        public static double RechercherValeurLargeurBlocsGauche(double width)
        {
            if (width >= 2000)
                return 360;
            else if (width >= 1700)
                return 330;
            else if (width >= 1500)
                return 330;
            else if (width >= 1250)
                return 300;
            else if (width >= 1100)
                return 250;
            else
                return 230;
        }

        /// <summary>
        /// Every branch returns 3, so the height does not change the result.
        /// </summary>
        public static double RechercherValeurMarginVerySmallEnFonctionDeLaResolution(double height)
        {
            if (height >= IHM_CONSTANTES.HEIGHT_NORMAL)
                return 3;
            else if (height >= IHM_CONSTANTES.HEIGHT_1)
                return 3;
            else if (height >= IHM_CONSTANTES.HEIGHT_2)
                return 3;
            else
                return 3;
        }

        /// <summary>
        /// A height of 1024 or 950 gives 25, 1050 or more gives 28, and anything below 900 gives
        /// 22.
        /// </summary>
        public static double RechercherTailleDesLogosMaxEnFonctionDeLaResolution(double height)
        {
            if (height >= IHM_CONSTANTES.HEIGHT_NORMAL)
                return 28;
            else if (height >= IHM_CONSTANTES.HEIGHT_1)
                return 25;
            else if (height >= IHM_CONSTANTES.HEIGHT_2)
                return 25;
            else
                return 22;
        }

        /// <summary>
        /// Width thresholds run from 2300 down to 1100; a width of 1920 meets 1700 and gives 150,
        /// while 1366 gives 140.
        /// </summary>
        public static double RechercherLargeurDesBoutonsEnFonctionDeLaResolution(double width)
        {
            if (width >= 2300)
                return 200;
            else if (width >= 2000)
                return 175;
            else if (width >= 1700)
                return 150;                
            else if (width >= 1500)
                return 150;
            else if (width >= 1250)
                return 140;
            else if (width >= 1100)
                return 130;
            else
                return 115;
        }

        /// <summary>
        /// Uses the same width thresholds as the button helper with wider results: 1920 gives 200
        /// and anything under 1100 gives 160.
        /// </summary>
        public static double RechercherLargeurDesComboBoxEnFonctionDeLaResolution(double width)
        {
            if (width >= 2300)
                return 240;
            else if (width >= 2000)
                return 220;
            else if (width >= 1700)
                return 200;
            else if (width >= 1500)
                return 200;
            else if (width >= 1250)
                return 180;            
            else if (width >= 1100)
                return 170;
            else
                return 160;
        }

        /// <summary>
        /// Small combo boxes match the button widths down to 1500, then take 125 from 1250 and 100
        /// for anything narrower.
        /// </summary>
        public static double RechercherLargeurDesComboBoxSmallEnFonctionDeLaResolution(double width)
        {
            if (width >= 2300)
                return 200;
            else if (width >= 2000)
                return 175;
            else if (width >= 1700)
                return 150;
            else if (width >= 1500)
                return 150;
            else if (width >= 1250)
                return 125;
            else if (width >= 1100)
                return 100;
            else
                return 100;
        }

        #endregion

        #region Fonction outils

        /// <summary>
        /// Reads localization.TwoLetterISOLanguageName, so a null culture throws
        /// NullReferenceException; French and Spanish get a space before the colon, and every other
        /// language gets none.
        /// </summary>
        public static String GetColon(CultureInfo localization)
        {
            switch (localization.TwoLetterISOLanguageName)
            {
                case "en":
                case "tr":
                    return ": ";
                case "fr":
                case "es":
                    return " : ";
                default:
                    return ": ";
            }
        }

        /// <summary>
        /// Returns only the suffix, not the number; a language without a builder gets
        /// number.ToString() from the default branch instead.
        /// </summary>
        public static String GetOrdinalNumber(Int32 number, byte subject, CultureInfo localization)
        {
            switch (localization.TwoLetterISOLanguageName)
            {
                case "en":
                    return GetOrdinalNumberEnglish(number, subject);
                case "fr":
                    return GetOrdinalNumberFrench(number, subject);
                case "es":
                    return GetOrdinalNumberSpanish(number, subject);
                case "tr":
                    return GetOrdinalNumberTurkish(number, subject);
                default:
                    return number.ToString();
            }
        }

        /// <summary>
        /// Extension on String that swaps ordinal tokens in text for the number and its suffix. A
        /// token is a word that starts with "#ordinal", compared ignoring case, followed by an
        /// index and a two-letter code. The default indexToReplace of 255 equals Byte.MaxValue and
        /// means every token is replaced. The input string is left unchanged, and the rewritten
        /// copy is returned.
        /// </summary>
        public static string ReplaceOrdinalNumber (this String text, Int32 number, CultureInfo localization, Int32 indexToReplace = 255)
        {
            String temp = text;
            // Splitting on these delimiters with empty entries removed isolates the tokens, so
            // "#ordinal1MS," yields the word "#ordinal1MS" without the comma.
            char[] delimiters = new char[] { ' ', '.', ',', ';', '!', '?', ':' };
            String[] words = text.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            String info = String.Empty;
            String test = String.Empty;
            String index = String.Empty;
            for (Int32 i = 0; i < words.Length; i++)
            {
                if (words[i].StartsWith("#ordinal", StringComparison.InvariantCultureIgnoreCase))
                {
                    // For "#ordinal2FP" the last two characters give the code FP and the middle
                    // gives index "2"; a word of eight or nine characters makes the second
                    // Substring length negative and throws ArgumentOutOfRangeException.
                    test           = words[i].Substring(words[i].Length - 2);
                    index          = words[i].Substring("#ordinal".Length, words[i].Length - "#ordinal".Length - 2);
                    // The || short-circuits, so the index is parsed only when a specific index is
                    // requested; an empty or non-numeric index then makes Int32.Parse throw
                    // FormatException.
                    if (indexToReplace == Byte.MaxValue || indexToReplace == Int32.Parse(index))
                    {
                        // The code match is case-sensitive even though the prefix match is not, so
                        // a lowercase code such as "fs" leaves the token in place, as does any
                        // other unknown code.
                        switch (test)
                        {
                            case "FS":
                                // String.Replace swaps every occurrence of the token in the text;
                                // in French, number 1 gives "1ère" here.
                                temp = temp.Replace(words[i], number + GetOrdinalNumber(number, IHM_CONSTANTES.TYPE_SUJET_FEMININ_SINGULIER, localization));
                                break;
                            case "FP":
                                temp = temp.Replace(words[i], number + GetOrdinalNumber(number, IHM_CONSTANTES.TYPE_SUJET_FEMININ_PLURIEL, localization));
                                break;
                            case "MS":
                                temp = temp.Replace(words[i], number + GetOrdinalNumber(number, IHM_CONSTANTES.TYPE_SUJET_MASCULIN_SINGULIER, localization));
                                break;
                            case "MP":
                                temp = temp.Replace(words[i], number + GetOrdinalNumber(number, IHM_CONSTANTES.TYPE_SUJET_MASCULIN_PLURIEL, localization));
                                break;
                        }
                    }
                }
            }
            // Tokens skipped because of their index or an unknown code remain in the returned
            // text.
            return temp;
        }
        
        /// <summary>
        /// Only the number 1 varies: masculine singular and any plural give "er", and feminine
        /// singular gives "ère". Every other number, including 0 and negatives, gives "ème".
        /// </summary>
        private static String GetOrdinalNumberFrench(Int32 number, byte subject)
        {
            // FRANCAIS
            switch (number)
            {
                case 1:
                    switch (subject)
                    {
                        case TYPE_SUJET_MASCULIN_SINGULIER:
                            return "er";
                        case TYPE_SUJET_FEMININ_SINGULIER:
                            return "ère";
                        default:
                            return "er";
                    }
                default:
                    return "ème";
            }
        }

        /// <summary>
        /// The number is ignored; only the subject decides between the masculine ".º" and the
        /// feminine ".ª", and unknown subjects take the masculine form.
        /// </summary>
        private static String GetOrdinalNumberSpanish(Int32 number, byte subject)
        {
            // ESPAGNOL
            switch (subject)
            {
                case TYPE_SUJET_MASCULIN_SINGULIER:
                    return ".º";
                case TYPE_SUJET_MASCULIN_PLURIEL:
                    return ".º";
                case TYPE_SUJET_FEMININ_SINGULIER:
                    return ".ª";
                case TYPE_SUJET_FEMININ_PLURIEL:
                    return ".ª";
                default:
                    return ".º";
            }
        }

        /// <summary>
        /// Both arguments are ignored: every number and subject gets a period.
        /// </summary>
        private static String GetOrdinalNumberTurkish(Int32 number, byte subject)
        {
            // TURK
            return ".";
        }

        /// <summary>
        /// The subject is ignored; the suffix depends only on the last two digits.
        /// </summary>
        private static String GetOrdinalNumberEnglish(Int32 number, byte subject)
        {
            // ENGLISH
            String temp = String.Empty;
            // lastTwo holds the units digit and lastTwo2 the tens digit: for 112, lastTwo is 2 and
            // lastTwo2 is 1.
            Int32 lastTwo = number % 10;
            // Math.Floor on a Decimal keeps the division exact before % 10 takes the tens digit.
            Int32 lastTwo2 = Convert.ToInt32(Math.Floor((Decimal)number / 10)) % 10;

            // A tens digit of 1 covers 11, 12 and 13 and any number ending in them, such as 112,
            // giving "th" instead of "st", "nd" or "rd".
            if (lastTwo2 == 1)
            {
                temp = "th";
            }
            else
            {
                // For 23 the tens digit is 2 and the units digit 3, giving "rd"; negative numbers
                // leave negative remainders that match no case, so they get "th".
                switch (lastTwo)
                {
                    case 1:
                        temp = "st";
                        break;
                    case 2:
                        temp = "nd";
                        break;
                    case 3:
                        temp = "rd";
                        break;
                    default:
                        temp = "th";
                        break;
                }
            }
            return temp;
        }

        #endregion

    }
}
