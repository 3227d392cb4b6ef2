/*
 * Gathers the arena's economic figures: range enums for fittings, default shop and bar item
 * prices, stand attribute keys and side names, and the build, enlargement and modification times
 * and costs. Static lookups turn a range value (-1 none, 0 basic, 1 medium, 2 top) into the price
 * of a renovation item, and any value they do not list costs 0. The sales coefficients step down
 * as an item's price rises, and two lookups on a competition id return upkeep multipliers. Nothing
 * holds state: every member is a constant, an enum or a static method whose result depends only on
 * its argument.
 */
namespace LibCONSTANTES.Equipes
    {
    public class Salles_CONSTANTES
        {
        //gammes comme les lit getPrix...(gamme) : -1 aucun, 0 basique, 1 moyen, 2 top
        public enum Assortiment { AUCUN = -1, BASIQUE, MOYEN, TOP }
        /// <summary>
        /// As in Assortiment, AUCUN is -1 and the next member is 0, so casting a member to int
        /// gives the range value that the getPrix methods switch on.
        /// </summary>
        public enum Cheerleaders { AUCUN = -1, BASIQUE }
        public enum Mascotte { AUCUN = -1, BASIQUE }
        public enum Speaker { AUCUN = -1, BASIQUE, MOYEN }
        /// <summary>
        /// MOYEN is pinned to 1, so TOP is 2. No member equals 0, so a cast from this enum never
        /// selects a case 0 branch.
        /// </summary>
        public enum Panneaux { AUCUN = -1, MOYEN = 1, TOP }
        //nombres d'écrans, de buvettes et de boutiques
        public enum Ecran { AUCUN, MOYEN, TOP }
        /// <summary>
        /// These counts start at 1, so NBBUVETTES is 1, MOYEN is 2 and TOP is 3, and a cast gives
        /// the number directly.
        /// </summary>
        public enum NbBuvette { NBBUVETTES = 1, MOYEN, TOP }
        public enum NbBoutique { NBBOUTIQUES = 1, MOYEN, TOP }

		#region Valeurs des objets en vente dans la boutique
        /// <summary>
        /// The default item prices sit under every getCoeff threshold. For example, a soda at 0.10
        /// is below 2 and gets coefficient 1.
        /// </summary>
        public const double prixBuvette = 520;
        public const double prixSoda = 0.10;
        public const double prixBiere = 0.60;
        public const double prixFrites = 0.50;
        public const double prixSandwich = 0.90;

        public const double prixBoutique = 500;
        public const double prixMaillot = 8;
        public const double prixEcharpe = 4;
        public const double prixCasquette = 4;
        public const double prixBallon = 5;
        #endregion

        #region Prix de l'écran géant
        public const int prixEcran = 100000;
		#endregion

        #region ATTRIBUTS - CONSTANTES

        /// <summary>
        /// Seat codes run from 0 to 2, bench, plastic and comfy, the same span as the range values
        /// the getPrix methods accept.
        /// </summary>
        public const int TYPE_SEAT_BENCH = 0;
        public const int TYPE_SEAT_PLASTIC = 1;
        public const int TYPE_SEAT_COMFY = 2;

        /// <summary>
        /// These are key strings for a stand's attributes. Any code or data that uses one of these
        /// spellings stops matching if a value is changed.
        /// </summary>
        public const string ATTRIBUTE_STAND_PRICE = "prix";
        public const string ATTRIBUTE_STAND_COMFORT = "confort";
        public const string ATTRIBUTE_STAND_CAPACITY = "capacite";
        public const string ATTRIBUTE_STAND_COLOR = "color";
        public const string ATTRIBUTE_IS_BUILT = "estConstruite";
        public const string ATTRIBUTE_WORK_IN_PROGRESS = "enTravaux";
        public const string ATTRIBUTE_TIME_WORK = "tempsTravaux";
        public const string ATTRIBUTE_DATE_START_WORK = "dateDebutTravaux";

        /// <summary>
        /// Side names that identify stands. The four corner names join two side names in camel
        /// case.
        /// </summary>
        public const string STANDS_EAST = "est";
        public const string STANDS_WEST = "ouest";
        public const string STANDS_SOUTH = "sud";
        public const string STANDS_NORTH = "nord";
        public const string STANDS_SOUTH_EAST = "sudEst";
        public const string STANDS_SOUTH_WEST = "sudOuest";
        public const string STANDS_NORTH_EAST = "nordEst";
        public const string STANDS_NORTH_WEST = "nordOuest";

        /// <summary>
        /// Build times per stand: north and south take the longest at 360, east and west take 180
        /// (120 in the REDUIT variant), and corners take 120, 75 semi-reduced or 45 reduced.
        /// </summary>
        public const int SALLE_TEMPS_CONSTRUCTION_NORD_SUD = 360;
        public const int SALLE_TEMPS_CONSTRUCTION_OUEST_EST_REDUIT = 120;
        public const int SALLE_TEMPS_CONSTRUCTION_OUEST_EST = 180;
        public const int SALLE_TEMPS_CONSTRUCTION_ANGLES_REDUIT = 45;
        public const int SALLE_TEMPS_CONSTRUCTION_ANGLES_SEMI_REDUIT = 75;
        public const int SALLE_TEMPS_CONSTRUCTION_ANGLES = 120;

        /// <summary>
        /// Enlargement times indexed by size step, from 10 up to MAX. The REDUIT times equal the
        /// full ones at 10 and 50 and are lower from 100 up, for example 5 against 15 at 100.
        /// </summary>
        public const int SALLE_TEMPS_AGRANDISSEMENT_10_REDUIT = 2;
        public const int SALLE_TEMPS_AGRANDISSEMENT_50_REDUIT = 4;
        public const int SALLE_TEMPS_AGRANDISSEMENT_100_REDUIT = 5;
        public const int SALLE_TEMPS_AGRANDISSEMENT_500_REDUIT = 15;
        public const int SALLE_TEMPS_AGRANDISSEMENT_1000_REDUIT = 30;
        public const int SALLE_TEMPS_AGRANDISSEMENT_2500_REDUIT = 60;
        public const int SALLE_TEMPS_AGRANDISSEMENT_5000_REDUIT = 90;
        public const int SALLE_TEMPS_AGRANDISSEMENT_8000_REDUIT = 120;
        public const int SALLE_TEMPS_AGRANDISSEMENT_MAX_REDUIT = 150;
        
        public const int SALLE_TEMPS_AGRANDISSEMENT_10 = 2;
        public const int SALLE_TEMPS_AGRANDISSEMENT_50 = 4;
        public const int SALLE_TEMPS_AGRANDISSEMENT_100 = 15;
        public const int SALLE_TEMPS_AGRANDISSEMENT_500 = 30;
        public const int SALLE_TEMPS_AGRANDISSEMENT_1000 = 60;
        public const int SALLE_TEMPS_AGRANDISSEMENT_2500 = 90;
        public const int SALLE_TEMPS_AGRANDISSEMENT_5000 = 120;
        public const int SALLE_TEMPS_AGRANDISSEMENT_8000 = 150;
        public const int SALLE_TEMPS_AGRANDISSEMENT_MAX = 180;
        
        /// <summary>
        /// Modification times use the same size steps but have a single schedule with no REDUIT
        /// variant.
        /// </summary>
        public const int SALLE_TEMPS_MODIFICATION_10 = 2;
        public const int SALLE_TEMPS_MODIFICATION_50 = 3;
        public const int SALLE_TEMPS_MODIFICATION_100 = 7;
        public const int SALLE_TEMPS_MODIFICATION_500 = 15;
        public const int SALLE_TEMPS_MODIFICATION_1000 = 30;
        public const int SALLE_TEMPS_MODIFICATION_2500 = 60;
        public const int SALLE_TEMPS_MODIFICATION_5000 = 90;
        public const int SALLE_TEMPS_MODIFICATION_8000 = 120;
        public const int SALLE_TEMPS_MODIFICATION_MAX = 150;

        /// <summary>
        /// Build costs follow the same ordering as the build times: north or south costs 500000,
        /// against 100000 for a REDUIT corner.
        /// </summary>
        public const int SALLE_COUTS_CONSTRUCTION_NORD_SUD = 500000;
        public const int SALLE_COUTS_CONSTRUCTION_OUEST_EST_REDUIT = 200000;
        public const int SALLE_COUTS_CONSTRUCTION_OUEST_EST = 300000;
        public const int SALLE_COUTS_CONSTRUCTION_ANGLES_REDUIT = 100000;
        public const int SALLE_COUTS_CONSTRUCTION_ANGLES_SEMI_REDUIT = 175000;
        public const int SALLE_COUTS_CONSTRUCTION_ANGLES = 250000;

        /// <summary>
        /// REDUIT enlargement costs match the full schedule up to step 100 and are cheaper beyond
        /// it, for example 490 against 650 at step 500.
        /// </summary>
        public const int SALLE_COUTS_AGRANDISSEMENT_10_REDUIT = 10;
        public const int SALLE_COUTS_AGRANDISSEMENT_50_REDUIT = 50;
        public const int SALLE_COUTS_AGRANDISSEMENT_100_REDUIT = 100;
        public const int SALLE_COUTS_AGRANDISSEMENT_500_REDUIT = 490;
        public const int SALLE_COUTS_AGRANDISSEMENT_1000_REDUIT = 980;
        public const int SALLE_COUTS_AGRANDISSEMENT_2500_REDUIT = 2400;
        public const int SALLE_COUTS_AGRANDISSEMENT_5000_REDUIT = 4800;
        public const int SALLE_COUTS_AGRANDISSEMENT_8000_REDUIT = 7500;
        public const int SALLE_COUTS_AGRANDISSEMENT_MAX_REDUIT = 9000;
        
        public const int SALLE_COUTS_AGRANDISSEMENT_10 = 10;
        public const int SALLE_COUTS_AGRANDISSEMENT_50 = 50;
        public const int SALLE_COUTS_AGRANDISSEMENT_100 = 100;
        public const int SALLE_COUTS_AGRANDISSEMENT_500 = 650;
        public const int SALLE_COUTS_AGRANDISSEMENT_1000 = 1250;
        public const int SALLE_COUTS_AGRANDISSEMENT_2500 = 2750;
        public const int SALLE_COUTS_AGRANDISSEMENT_5000 = 5500;
        public const int SALLE_COUTS_AGRANDISSEMENT_8000 = 9000;
        public const int SALLE_COUTS_AGRANDISSEMENT_MAX = 12000;
        
        /// <summary>
        /// Modification costs rise steeply, from 1000 at step 10 to 900000 at MAX, far above the
        /// enlargement costs for the same step.
        /// </summary>
        public const int SALLE_COUTS_MODIFICATION_10 = 1000;
        public const int SALLE_COUTS_MODIFICATION_50 = 5000;
        public const int SALLE_COUTS_MODIFICATION_100 = 10000;
        public const int SALLE_COUTS_MODIFICATION_500 = 45000;
        public const int SALLE_COUTS_MODIFICATION_1000 = 95000;
        public const int SALLE_COUTS_MODIFICATION_2500 = 200000;
        public const int SALLE_COUTS_MODIFICATION_5000 = 450000;
        public const int SALLE_COUTS_MODIFICATION_8000 = 720000;
        public const int SALLE_COUTS_MODIFICATION_MAX = 900000;

        /// <summary>
        /// Seat capacity per stand for COURONNE_1. COURONNE_2 is 20 percent larger on every side:
        /// 1000 becomes 1200 for north or south, and 500 becomes 600 for east or west.
        /// </summary>
        public const int SALLE_CAPACITE_NORD_SUD_COURONNE_1 = 1000;
        public const int SALLE_CAPACITE_EST_OUEST_COURONNE_1 = 500;
        public const int SALLE_CAPACITE_ANGLES_COURONNE_1 = 1000;

        public const int SALLE_CAPACITE_NORD_SUD_COURONNE_2 = 1200;
        public const int SALLE_CAPACITE_EST_OUEST_COURONNE_2 = 600;
        public const int SALLE_CAPACITE_ANGLES_COURONNE_2 = 1200;

        #endregion

        #region COUTS STAFF ET RENOVATIONS

        #region Méthodes des calculs des prix des renovations en fonction de la gamme

        /// <summary>
        /// Maps a range value to a cost: -1 and any unlisted value give 0, 0 gives 2000 and 2 gives
        /// 10000. An out-of-range value never throws.
        /// </summary>
        public static int getPrixCheerleaders(int gamme)
            {
            switch (gamme)
                {
                case -1:
                    return 0;
                case 0:
                    return 2000;
                case 1:
                    return SALLE_COUTS_MODIFICATION_50;
                case 2:
                    return 10000;
                default:
                    return 0;
                }
            }

        /// <summary>
        /// Range 1 gives 1500 and range 2 gives 2500. Both -1 and any unknown value cost nothing.
        /// </summary>
        public static int getPrixMascotte(int gamme)
            {
            switch (gamme)
                {
                case -1:
                    return 0;
                case 0:
                    return SALLE_CAPACITE_EST_OUEST_COURONNE_1;
                case 1:
                    return 1500;
                case 2:
                    return 2500;
                default:
                    return 0;
                }
            }

        /// <summary>
        /// Out-of-range values such as 3 fall to the default and cost 0 rather than failing.
        /// </summary>
        public static int getPrixSpeaker(int gamme)
            {
            switch (gamme)
                {
                case -1:
                    return 0;
                case 0:
                    return SALLE_CAPACITE_EST_OUEST_COURONNE_2;
                case 1:
                    return 800;
                case 2:
                    return SALLE_CAPACITE_NORD_SUD_COURONNE_2;
                default:
                    return 0;
                }
            }

        /// <summary>
        /// Returns a float rate rather than an int price: 1.74, 2.66 and 4 for ranges 0 to 2, and 0
        /// for anything else.
        /// </summary>
        public static float getPrixEntretien(int gamme)
            {
            switch (gamme)
                {
                case -1:
                    return 0f;
                case 0:
                    return 1.74f;
                case 1:
                    return 2.66f;
                case 2:
                    return 4f;
                default:
                    return 0f;
                }
            }

        /// <summary>
        /// Range 0 costs 250 and range 2 costs 1000. A Panneaux cast never yields 0, so the case 0
        /// branch is reached only by a raw int.
        /// </summary>
        public static int getPrixPanneaux(int gamme)
            {
            switch (gamme)
                {
                case -1:
                    return 0;
                case 0:
                    return 250;
                case 1:
                    return SALLE_CAPACITE_EST_OUEST_COURONNE_2;
                case 2:
                    return 1000;
                default:
                    return 0;
                }
            }

        /// <summary>
        /// The stand price climbs by 50 per range step: 100, 150, then 200.
        /// </summary>
        public static int getPrixTribunes(int gamme)
            {
            switch (gamme)
                { 
                case -1:
                    return 0;
                case 0:
                    return 100;
                case 1:
                    return 150;
                case 2:
                    return 200;
                default:
                    return 0;
                }
            }

        /// <summary>
        /// Only ranges 0 and 1 are priced here. Range 2 falls to the default and costs 0, the same
        /// as none.
        /// </summary>
        public static int getPrixDouches(int gamme)
            {
            switch (gamme)
                {
                case -1:
                    return 0;
                case 0:
                    return 1000;
                case 1:
                    return 10000;
                default:
                    return 0;
                }
            }

        /// <summary>
        /// Range 0 costs 100 and range 1 costs 150. Anything outside -1 to 2 costs 0.
        /// </summary>
        public static int getPrixTableau(int gamme)
            {
            switch (gamme)
                {
                case -1:
                    return 0;
                case 0:
                    return 100;
                case 1:
                    return 150;
                case 2:
                    return SALLE_CAPACITE_EST_OUEST_COURONNE_1;
                default:
                    return 0;
                }
            }

        /// <summary>
        /// Only ranges 0 and 1 are listed. Range 0 costs 400, and range 2 falls to the default of
        /// 0.
        /// </summary>
        public static int getPrixCasiers(int gamme)
            {
            switch (gamme)
                {
                case -1:
                    return 0;
                case 0:
                    return 400;
                case 1:
                    return SALLE_CAPACITE_EST_OUEST_COURONNE_1;
                default:
                    return 0;
                }
            }

        /// <summary>
        /// Range 0 costs 1500 and range 1 costs 4000. Range 2 and any unknown value give 0.
        /// </summary>
        public static int getPrixJacuzzis(int gamme)
            {
            switch (gamme)
                {
                case -1:
                    return 0;
                case 0:
                    return 1500;
                case 1:
                    return 4000;
                default:
                    return 0;
                }
            }

        #endregion

        #region coeff de ventes de la boutique en fonction des prix des objets (il se vendent moins s'ils sont trop chers)

        /// <summary>
        /// Each getCoeff method is a step function with strict upper bounds. A shirt at 19.99 keeps
        /// 1, exactly 20 drops to 0.8, 30 gives 0.6, and 40 or more gives 0.2.
        /// </summary>
        public static double getCoeffMaillot(double prix)
            {
            if (prix < 20)
                {
                return 1;
                }
            else if (prix < 30)
                {
                return 0.8;
                }
            else if (prix < 40)
                {
                return 0.6;
                }
            else
                {
                return 0.2;
                }
            }

        /// <summary>
        /// The ball bands sit 10 lower than the shirt bands: under 10, under 20, under 30, then
        /// 0.2.
        /// </summary>
        public static double getCoeffBallon(double prix)
            {
            if (prix < 10)
                {
                return 1;
                }
            else if (prix < 20)
                {
                return 0.8;
                }
            else if (prix < 30)
                {
                return 0.6;
                }
            else
                {
                return 0.2;
                }
            }

        /// <summary>
        /// The scarf bands narrow at the top: 20 up to 25 gives 0.6, and 25 or more gives 0.2.
        /// </summary>
        public static double getCoeffEcharpe(double prix)
            {
            if (prix < 10)
                {
                return 1;
                }
            else if (prix < 20)
                {
                return 0.8;
                }
            else if (prix < 25)
                {
                return 0.6;
                }
            else
                {
                return 0.2;
                }
            }

        /// <summary>
        /// The cap bands are the tightest of the shop items: under 10, 15 and 20.
        /// </summary>
        public static double getCoeffCasquette(double prix)
            {
            if (prix < 10)
                {
                return 1;
                }
            else if (prix < 15)
                {
                return 0.8;
                }
            else if (prix < 20)
                {
                return 0.6;
                }
            else
                {
                return 0.2;
                }
            }

        /// <summary>
        /// The floor for food is 0.10 rather than 0.2, so fries at 4 or more sell at a tenth of the
        /// base.
        /// </summary>
        public static double getCoeffFrites(double prix)
            {
            if (prix < 2)
                {
                return 1;
                }
            else if (prix < 3)
                {
                return 0.8;
                }
            else if (prix < 4)
                {
                return 0.6;
                }
            else
                {
                return 0.10;
                }
            }

        /// <summary>
        /// Sandwich bands are under 2, under 4 and under 5, and the floor is 0.2 as for shop items.
        /// </summary>
        public static double getCoeffSandwich(double prix)
            {
            if (prix < 2)
                {
                return 1;
                }
            else if (prix < 4)
                {
                return 0.8;
                }
            else if (prix < 5)
                {
                return 0.6;
                }
            else
                {
                return 0.2;
                }
            }

        /// <summary>
        /// The soda middle band drops to 0.4 instead of 0.6. For example, a price of 3.5 gives 0.4.
        /// </summary>
        public static double getCoeffSoda(double prix)
            {
            if (prix < 2)
                {
                return 1;
                }
            else if (prix < 3)
                {
                return 0.8;
                }
            else if (prix < 4)
                {
                return 0.4;
                }
            else
                {
                return 0.10;
                }
            }

        /// <summary>
        /// Below 2 the coefficient is 1, 3 up to 4 gives 0.6, and 4 or more gives 0.10.
        /// </summary>
        public static double getCoeffBiere(double prix)
            {
            if (prix < 2)
                {
                return 1;
                }
            else if (prix < 3)
                {
                return prixSandwich;
                }
            else if (prix < 4)
                {
                return 0.6;
                }
            else
                {
                return 0.10;
                }
            }
        #endregion

        /// <summary>
        /// Returns 1.3 for competition id 44 and 1 for every other id, including unknown or
        /// negative ones. The local variable is just a copy of the id.
        /// </summary>
        public static double getCoefficientEntretienFromIdCompetition(int id_competition)
            {
            int range = id_competition;

            //Liga ACB en Espagne
            if (range == 44)
                {
                return 1.3;
                }

            return 1;
            }

        /// <summary>
        /// Ids 44 and 71 give a factor of 3 and any other id gives 1. Unlike the method above, this
        /// one returns a float.
        /// </summary>
        public static float getCoefficientEntretienTribunesFromIdCompetition(int id_competition)
            {
            float range = 0;

            switch (id_competition)
                {
                case 44: //Espagne
                    range=3;
                    break;
                case 71: //Russie
                    range=3;
                    break;
                default:
                    range=1;
                    break;
                }

            return range;
            }
        #endregion

        }
    }
