/*
 * Holds the NBA-style league settings: squad tier sizes, key calendar dates, the 30 team ids, and
 * the salary cap and luxury tax figures. Money amounts are written in US dollars and turned into
 * euros through Devises_CONSTANTES when the class is initialised. It also sets the byte codes for
 * contract exceptions, contract kinds and trade states, and two enums that group some of these
 * codes.
 */
using LibCONSTANTES.Devises;
using System;
using System.Collections.Generic;

namespace LibCONSTANTES.Competitions.Clubs
{
    public class NBA_CONSTANTES
    {
        /// <summary>
        /// The four tiers add up to 2 + 3 + 5 + 5 = 15 players per team.
        /// </summary>
        public const byte NOMBRE_STAR_PAR_EQUIPE = 2;
        public const byte NOMBRE_BON_PAR_EQUIPE = 3;         
        public const byte NOMBRE_REMPLACANT_PAR_EQUIPE = 5;  
        public const byte NOMBRE_MAUVAIS_PAR_EQUIPE = 5;     

        /// <summary>
        /// A factor of 1.05, that is a 5% rise over the previous figure.
        /// </summary>
        public const double SALAIRE_MAXIMUM_DEPUIS_PRECEDENT = 1.05;

        /// <summary>
        /// These are static fields rather than const because DateTime values cannot be compile-time
        /// constants.
        /// </summary>
        public static DateTime DATE_DEB_NEGOCIATION = new DateTime(1971, 6, 15);
        public static DateTime DATE_FERMETURE_FREE_AGENCY = new DateTime(1971, 2, 15);
        public static DateTime DATE_OUVERTURE_FREE_AGENCY = new DateTime(1971, 7, 1);
        public static DateTime DATE_FIN_PROLONGATION_CONTRAT = new DateTime(1971, 9, 1);

        /// <summary>
        /// 30 consecutive team ids, from 326 through 355.
        /// </summary>
        public static List<int> IDT_EQUIPES = new List<int>() { 326, 327, 328, 329, 330, 331, 332, 333, 334, 335, 336, 337, 338, 339, 340, 341, 342, 343, 344, 345, 346, 347, 348, 349, 350, 351, 352, 353, 354, 355 };

        /// <summary>
        /// This is a plain int with no currency conversion, unlike the converted values below it.
        /// </summary>
        public static int MINIMUM_TEAM_SALARY = 75121097;
        /// <summary>
        /// The dollar figures are const, so their values are fixed at compile time and can be used
        /// here even though they are declared further down.
        /// </summary>
        public static double SALARY_CAP = Devises_CONSTANTES.ConvertirEnEurosDepuisUSDollars(_salaryCapDollars);
        public static double LUXURY_TAX = Devises_CONSTANTES.ConvertirEnEurosDepuisUSDollars(_luxuryTaxDollars);

        private const int _salaryCapDollars = 101869000;
        private const int _luxuryTaxDollars = 123700000;
        private const int _midLevelLimitDollars = 8600000;
        private const int _miniLevelLimitDollars = 5300000;
        private const int _roomLevelLimitDollars = 4500000;
        /// <summary>
        /// The thresholds rise in steps of five million minus one dollar (4,999,999, 9,999,999, …),
        /// and the last one is exactly 20,000,000.
        /// </summary>
        private const int _luxuryTaxSeuil1Dollars = 4999999;
        private const int _luxuryTaxSeuil2Dollars = 9999999;
        private const int _luxuryTaxSeuil3Dollars = 14999999;
        private const int _luxuryTaxSeuil4Dollars = 19999999;
        private const int _luxuryTaxSeuil5Dollars = 20000000;

        /// <summary>
        /// The rates rise with each threshold band, from 1.5 to 3.75, and there is a separate 0.5
        /// rate for the top band.
        /// </summary>
        private const double _luxuryTax1ExcessDollar = 1.5;
        private const double _luxuryTax2ExcessDollar = 1.75;
        private const double _luxuryTax3ExcessDollar = 2.5;
        private const double _luxuryTax4ExcessDollar = 3.25;
        private const double _luxuryTax5ExcessDollar = 3.75;
        private const double _luxuryTax5ExcessDollar5Millions = 0.5;

        /// <summary>
        /// Converted once, when the type is initialised, so a later change in the conversion inside
        /// Devises_CONSTANTES does not update these fields.
        /// </summary>
        public static double MID_LEVEL_LIMIT = Devises_CONSTANTES.ConvertirEnEurosDepuisUSDollars(_midLevelLimitDollars);
        public static double MINI_LEVEL_LIMIT = Devises_CONSTANTES.ConvertirEnEurosDepuisUSDollars(_miniLevelLimitDollars);
        public static double ROOM_LEVEL_LIMIT = Devises_CONSTANTES.ConvertirEnEurosDepuisUSDollars(_roomLevelLimitDollars);
        public static double LUXURY_TAXE_1 = Devises_CONSTANTES.ConvertirEnEurosDepuisUSDollars(_luxuryTaxSeuil1Dollars);
        public static double LUXURY_TAXE_2 = Devises_CONSTANTES.ConvertirEnEurosDepuisUSDollars(_luxuryTaxSeuil2Dollars);
        public static double LUXURY_TAXE_3 = Devises_CONSTANTES.ConvertirEnEurosDepuisUSDollars(_luxuryTaxSeuil3Dollars);
        public static double LUXURY_TAXE_4 = Devises_CONSTANTES.ConvertirEnEurosDepuisUSDollars(_luxuryTaxSeuil4Dollars);
        public static double LUXURY_TAXE_5 = Devises_CONSTANTES.ConvertirEnEurosDepuisUSDollars(_luxuryTaxSeuil5Dollars);

        /// <summary>
        /// The per-dollar rates are unitless multipliers, so they are used without currency
        /// conversion.
        /// </summary>
        public static double LUXURY_TAX_1_EXCESS_DOLLAR = _luxuryTax1ExcessDollar;
        public static double LUXURY_TAX_2_EXCESS_DOLLAR = _luxuryTax2ExcessDollar;
        public static double LUXURY_TAX_3_EXCESS_DOLLAR = _luxuryTax3ExcessDollar;
        public static double LUXURY_TAX_4_EXCESS_DOLLAR = _luxuryTax4ExcessDollar;
        public static double LUXURY_TAX_5_EXCESS_DOLLAR = _luxuryTax5ExcessDollar;
        public static double LUXURY_TAX_5_EXCESS_DOLLAR_5_MILLIONS = _luxuryTax5ExcessDollar5Millions;

        /// <summary>
        /// These budgets are ints with no conversion, so they are not in the same currency flow as
        /// SALARY_CAP.
        /// </summary>
        public static int SALAIRE_MOYEN = 8500000;        
       
        public static int BUDGET_TEAM_SOUS_SALARY = 95000000;
        public static int BUDGET_TEAM_SOUS_TAX = 113000000;
        public static int MINIMUM_RECRUT = 2999828;

        /// <summary>
        /// Exception codes use 0, 1 and 20–28, and contract codes use 30–36, so the two sets never
        /// collide when TYPES_CONTRATS mixes them in one byte range.
        /// </summary>
        public const byte NON_EXCEPTION_EUROPEEN = 0;
        public const byte EXCEPTION_NULL = 1;
        public const byte EXCEPTION_BIRD = 20;
        public const byte EXCEPTION_EARLY_BIRD = 21;
        public const byte EXCEPTION_NON_BIRD = 22;
        public const byte EXCEPTION_MID_LEVEL = 23;
        public const byte EXCEPTION_MINI_MID_LEVEL = 24;
        public const byte EXCEPTION_MINIMUM = 25;
        public const byte EXCEPTION_TRADE = 26;
        public const byte EXCEPTION_ROOM_LEVEL = 27;
        public const byte EXCEPTION_ROOKIE = 28;

        /// <summary>
        /// Concatenating byte constants with strings writes their numbers, so this returns
        /// "30,31,32,33,34,35,36".
        /// </summary>
        public static string GetListTypes()
        {
            return CONTRAT_NORMAL_ANCIEN + "," +
                   CONTRAT_NORMAL_NOUVEAU + "," +
                   CONTRAT_SUPERSTAR + "," +
                   CONTRAT_ROSE_RULE + "," +
                   CONTRAT_DESIGNATED_PLAYER_ROOKIE + "," +
                   CONTRAT_ROOKIE + "," +
                   CONTRAT_10_JOURS;
        }

        public const byte CONTRAT_NORMAL_ANCIEN = 30;
        public const byte CONTRAT_NORMAL_NOUVEAU = 31;
        public const byte CONTRAT_SUPERSTAR = 32;
        public const byte CONTRAT_ROSE_RULE = 33;
        public const byte CONTRAT_DESIGNATED_PLAYER_ROOKIE = 34;
        public const byte CONTRAT_ROOKIE = 35;
        public const byte CONTRAT_10_JOURS = 36;

        /// <summary>
        /// Only two of the exception codes have enum members: 1 and 23.
        /// </summary>
        public enum TYPES_EXCEPTIONS : byte
        {
            NO_EXCEPTION = EXCEPTION_NULL,
            MID_LEVEL = EXCEPTION_MID_LEVEL
        }

        //SUPERSTAR est le designated player, SUPERSTAR_NBA le contrat superstar
        public enum TYPES_CONTRATS : byte
        {
            /// <summary>
            /// The NBA_CONSTANTES prefix is needed here because this member has the same name as
            /// the class constant, and an unqualified name would point back to the enum member
            /// itself.
            /// </summary>
            EXCEPTION_NON_BIRD = NBA_CONSTANTES.EXCEPTION_NON_BIRD,
            EXCEPTION_MID = EXCEPTION_MID_LEVEL,
            EXCEPTION_MINI = EXCEPTION_MINI_MID_LEVEL,
            EXCEPTION_MINIMUM = NBA_CONSTANTES.EXCEPTION_MINIMUM,
            EXCEPTION_ROOM = EXCEPTION_ROOM_LEVEL,
            ANCIEN_JOUEUR = CONTRAT_NORMAL_ANCIEN,
            NOUVEAU_JOUEUR = CONTRAT_NORMAL_NOUVEAU,
            SUPERSTAR_NBA = CONTRAT_SUPERSTAR,
            ROSE_RULE = CONTRAT_ROSE_RULE,
            SUPERSTAR = CONTRAT_DESIGNATED_PLAYER_ROOKIE,
            ROOKIE_SCALE = CONTRAT_ROOKIE
        }

        public static DateTime TRADE_LIMITE = new DateTime(2013, 2, 23);

        /// <summary>
        /// Trade status codes run from 0 to 4.
        /// </summary>
        public const byte TRADE_PENDING = 0;
        public const byte TRADE_TERMINE = 1;
        public const byte TRADE_REFUSE = 2;
        public const byte TRADE_EQUIPES_IA = 3;
        public const byte TRADE_ANNULE = 4;

        public const byte TRADE_REPONSE_EQUIPE_PENDING = 0;
        public const byte TRADE_REPONSE_EQUIPE_ACCEPTE = 1;
        public const byte TRADE_REPONSE_EQUIPE_REFUSE = 2;
        /// <summary>
        /// The counter-proposal code is 5; 3 and 4 are not used among the team response codes.
        /// </summary>
        public const byte TRADE_REPONSE_EQUIPE_CONTRE_PROPOSITION = 5;


    }
}
