/*
 * Holds the numeric codes and lookup helpers for player training. The attribute codes 0 to 29 act
 * both as the values a priority can take and as the case labels of the progression weight switch.
 * The intensity codes 0 to 4 feed the intensity multiplier. Both helpers are stateless static
 * switches that only read their byte argument, so they can be called in any order. The limitation
 * grid and the named limitation constants hold the same 25 numbers, so changing one without the
 * other makes them disagree.
 */
namespace LibCONSTANTES.Entraînements
{
    /// <summary>
    /// Training constants: attribute priorities, intensity coefficients, progression limits by
    /// range and age thresholds.
    /// </summary>
    public class Entrainement_CONSTANTES
    {

        #region NOMBRE DE JOUR POUR GAGNER UN POINT

        /// <summary>
        /// Number of days needed to gain one attribute point.
        /// </summary>
        public const int NOMBRE_JOUR_POUR_GAGNER_UN_POINT = 700;

        #endregion

        #region CONSTANTES ENTRAINEMENT

        /// <summary>
        /// Priority codes 0 to 29 identify the trainable attributes; 50 means no priority.
        /// </summary>
        public const byte ENTRAINEMENT_PRIORITE_PLACEMENT = 0;
        /// <summary>
        /// The codes run from 0 without gaps up to 29. The progression weight switch uses these
        /// same constants as case labels, so renumbering one moves its weight along with it.
        /// </summary>
        public const byte ENTRAINEMENT_PRIORITE_DEFENSE_INTERIEURE = 1;
        public const byte ENTRAINEMENT_PRIORITE_DEFENSE_EXTERIEURE = 2;
        public const byte ENTRAINEMENT_PRIORITE_INTERCEPTION = 3;
        public const byte ENTRAINEMENT_PRIORITE_REBOND_OFFENSIF = 4;
        public const byte ENTRAINEMENT_PRIORITE_REBOND_DEFENSIF = 5;
        public const byte ENTRAINEMENT_PRIORITE_3_POINTS = 6;
        public const byte ENTRAINEMENT_PRIORITE_2_POINTS = 7;
        public const byte ENTRAINEMENT_PRIORITE_LANCER_FRANCS = 8;
        public const byte ENTRAINEMENT_PRIORITE_DRIBBLE = 9;
        public const byte ENTRAINEMENT_PRIORITE_PASSE = 10;
        public const byte ENTRAINEMENT_PRIORITE_PENETRATION = 11;
        public const byte ENTRAINEMENT_PRIORITE_TIR_INTERIEUR = 12;
        public const byte ENTRAINEMENT_PRIORITE_CONTRE = 13;
        public const byte ENTRAINEMENT_PRIORITE_SANG_FROID = 14;
        public const byte ENTRAINEMENT_PRIORITE_REGULARITE = 15;
        public const byte ENTRAINEMENT_PRIORITE_COLLECTIF = 16;
        public const byte ENTRAINEMENT_PRIORITE_VITESSE = 17;
        public const byte ENTRAINEMENT_PRIORITE_ENDURANCE = 18;
        public const byte ENTRAINEMENT_PRIORITE_DETENTE = 19;
        public const byte ENTRAINEMENT_PRIORITE_PUISSANCE = 20;
        public const byte ENTRAINEMENT_PRIORITE_ACCELERATION = 21;
        public const byte ENTRAINEMENT_PRIORITE_EXPLOSIVITE = 22;
        public const byte ENTRAINEMENT_PRIORITE_INFLUENCE = 23;
        /// <summary>
        /// Experience is the only attribute given a weight between 0 and 1 in the progression
        /// switch: 0.5, so it moves at half the rate of the attributes weighted 1.
        /// </summary>
        public const byte ENTRAINEMENT_PRIORITE_EXPERIENCE = 24;

        /// <summary>
        /// Shot creation is weighted 1 like the main skill codes, although it comes after
        /// experience in the numbering.
        /// </summary>
        public const byte ENTRAINEMENT_PRIORITE_CREATION_SHOOT = 25;
        public const byte ENTRAINEMENT_PRIORITE_PRISE_DECISION = 26;

        /// <summary>
        /// These three codes get an explicit weight of 0 in the progression switch. That is the
        /// same result the switch would give if they had no case at all.
        /// </summary>
        public const byte ENTRAINEMENT_PRIORITE_POTENTIEL = 27;
        public const byte ENTRAINEMENT_PRIORITE_FREQUENCE_BLESSURE = 28;
        public const byte ENTRAINEMENT_PRIORITE_MOTIVATION = 29;

        /// <summary>
        /// The no-priority value sits well above 29, so it can never be mistaken for an attribute
        /// code. Passed to the progression weight method, it finds no case and gets the default 0.
        /// </summary>
        public const byte ENTRAINEMENT_PRIORITE_AUCUNE = 50;

        //poste entrainement
        public const byte ENTRAINEMENT_POSTE_SECONDAIRE_AUCUN = 0;
        /// <summary>
        /// Secondary position codes run 1 to 5, with 0 meaning no secondary position. They share
        /// byte values with the attribute and intensity codes, so which set a byte belongs to
        /// depends only on the context it is read in.
        /// </summary>
        public const byte ENTRAINEMENT_POSTE_SECONDAIRE_MENEUR = 1;
        public const byte ENTRAINEMENT_POSTE_SECONDAIRE_ARRIERE = 2;
        public const byte ENTRAINEMENT_POSTE_SECONDAIRE_AILIER = 3;
        public const byte ENTRAINEMENT_POSTE_SECONDAIRE_INTERIEUR = 4;
        public const byte ENTRAINEMENT_POSTE_SECONDAIRE_PIVOT = 5;

        // niveau intensité entrainement
        public const byte ENTRAINEMENT_NIVEAU_INTENSITE_TRES_FAIBLE = 0;
        /// <summary>
        /// NORMAL, value 2, is the middle of the five levels. The multiplier method has no case for
        /// it and relies on its starting value to return 1.0.
        /// </summary>
        public const byte ENTRAINEMENT_NIVEAU_INTENSITE_FAIBLE = 1;
        public const byte ENTRAINEMENT_NIVEAU_INTENSITE_NORMAL = 2;
        public const byte ENTRAINEMENT_NIVEAU_INTENSITE_INTENSE = 3;
        public const byte ENTRAINEMENT_NIVEAU_INTENSITE_TRES_INTENSE = 4;
        #endregion

        #region RENOVATION : CONSTANTES - CALCULS

        /// <summary>
        /// Multiplier on progression for the chosen intensity. Normal intensity and any unknown
        /// value keep 1.0; for example, an intense week gains 1.5 times as much.
        /// </summary>
        public static float ObtenirCoefficientEvolutionSuivantIntensite(byte intensite)
        {
            // This starting value is what NORMAL and any code above 4 return, because the switch
            // below has no default branch.
            float coefficient = 1.0f;

            // The case labels are the const bytes declared above, so the multiplier follows the
            // named levels rather than raw numbers.
            switch (intensite)
            {
                case ENTRAINEMENT_NIVEAU_INTENSITE_TRES_FAIBLE :
                    // A very light session gives a quarter of normal progress. For example, a gain
                    // that would be 4 units at normal intensity becomes 1 unit.
                    coefficient = 0.25f;
                    break;
                case ENTRAINEMENT_NIVEAU_INTENSITE_FAIBLE :
                    coefficient = 0.5f;
                    break;

                // Above normal, the steps are 1.0 to 1.5 to 1.75. Going from intense to very
                // intense adds only 0.25, while going from normal to intense adds 0.5.
                case ENTRAINEMENT_NIVEAU_INTENSITE_INTENSE :
                    coefficient = 1.5f;
                    break;
                case ENTRAINEMENT_NIVEAU_INTENSITE_TRES_INTENSE :
                    coefficient = 1.75f;
                    break;
            }

            // The result always lies between 0.25 and 1.75 and never reaches 0, so no intensity
            // level stops progression entirely.
            return coefficient;
        }

        public const byte PALIER_PROGRESSION_NOUVEAU_NOMBRE = 0;
        public const byte PALIER_PROGRESSION_DEMI_NOMBRE = 1;

        /// <summary>
        /// Progression weight per attribute. Experience progresses at half speed; potential, injury
        /// frequency and motivation get 0, as do unlisted codes such as decision making, and
        /// therefore never progress through training.
        /// </summary>
        public static float RechercherLeCoefficientDeProgressionDeLaNote(byte type_attribut)
        {

            // Zero is the fallback for every code without a case, including decision making, the
            // no-priority value 50, and any byte above 29.
            float coefficient = 0;

            // There is no default branch, so adding a new attribute code without a case here
            // leaves that attribute at weight 0.
            switch (type_attribut)
            {
                case ENTRAINEMENT_PRIORITE_PLACEMENT:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_DEFENSE_INTERIEURE:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_DEFENSE_EXTERIEURE:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_INTERCEPTION:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_REBOND_OFFENSIF:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_REBOND_DEFENSIF:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_3_POINTS:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_2_POINTS:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_LANCER_FRANCS:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_DRIBBLE:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_PASSE:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_PENETRATION:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_TIR_INTERIEUR:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_CONTRE:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_SANG_FROID:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_REGULARITE:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_COLLECTIF:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_VITESSE:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_ENDURANCE:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_DETENTE:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_PUISSANCE:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_ACCELERATION:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_EXPLOSIVITE:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_INFLUENCE:
                    coefficient = 1;
                    break;

                // At 0.5, experience needs twice the training of a weight-1 attribute to move by
                // the same amount.
                case ENTRAINEMENT_PRIORITE_EXPERIENCE:
                    coefficient = 0.5f;
                    break;

                case ENTRAINEMENT_PRIORITE_CREATION_SHOOT:
                    coefficient = 1;
                    break;

                case ENTRAINEMENT_PRIORITE_POTENTIEL:
                    coefficient = 0.0f;
                    break;

                case ENTRAINEMENT_PRIORITE_FREQUENCE_BLESSURE:
                    coefficient = 0f;
                    break;

                // note motivation à ne pas changer 
                case ENTRAINEMENT_PRIORITE_MOTIVATION:
                    // Setting motivation's weight to 0 explicitly keeps training from ever
                    // changing it, even though the default would give the same result.
                    coefficient = 0f;
                    break;

            }

            // Possible results are 0, 0.5 or 1.
            return coefficient;
        }

        /// <summary>
        /// Rows are the range buckets 0-4, 5-9, 10-14, 15-19 and 20; columns are attribute
        /// thresholds 10, 13, 16, 18 and 20, with the same values as the named constants below.
        /// int.MaxValue means no limit at the 10-point column.
        /// </summary>
        public static int[,] ENTRAINEMENT_LIMITATIONS =
           new int[,] { 
                            {int.MaxValue, 2, 1, 1, 0},               //0  4 
                            {int.MaxValue, 3, 2, 1, 0},              //5  9
                            {int.MaxValue, 4, 4, 2, 1},              //10 14
                            {int.MaxValue, 5, 7, 3, 1},            //15 19
                            {int.MaxValue, 6, 7, 4, 2}                  //20
                        };

        // limitations du staff entraineur
        // 10 > 12 => 13 - 15 => 16 - 17 à 18 => 18 - 20
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_0_4_ATTRIBUT_10_POINTS = int.MaxValue;
        /// <summary>
        /// Row for range bucket 0-4. Along the row, the limits fall as the attribute threshold
        /// rises: unlimited, 2, 1, 1, 0.
        /// </summary>
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_0_4_ATTRIBUT_13_POINTS = 2;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_0_4_ATTRIBUT_16_POINTS = 1;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_0_4_ATTRIBUT_18_POINTS = 1;
        /// <summary>
        /// A value of 0 in the 20-point column is the only zero in the grid's first two rows.
        /// Buckets 10-14 and above allow at least 1 there.
        /// </summary>
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_0_4_ATTRIBUT_20_POINTS = 0;

        /// <summary>
        /// Row for bucket 5-9. It differs from the 0-4 row only at the 13 and 16 columns, with 3
        /// and 2 instead of 2 and 1.
        /// </summary>
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_5_9_ATTRIBUT_10_POINTS = int.MaxValue;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_5_9_ATTRIBUT_13_POINTS = 3;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_5_9_ATTRIBUT_16_POINTS = 2;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_5_9_ATTRIBUT_18_POINTS = 1;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_5_9_ATTRIBUT_20_POINTS = 0;

        /// <summary>
        /// Row for bucket 10-14. Its 13 and 16 columns hold the same limit, 4.
        /// </summary>
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_10_14_ATTRIBUT_10_POINTS = int.MaxValue;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_10_14_ATTRIBUT_13_POINTS = 4;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_10_14_ATTRIBUT_16_POINTS = 4;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_10_14_ATTRIBUT_18_POINTS = 2;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_10_14_ATTRIBUT_20_POINTS = 1;

        /// <summary>
        /// Row for bucket 15-19. Here the 16-point limit (7) is higher than the 13-point limit (5),
        /// so limits do not always shrink as the threshold rises.
        /// </summary>
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_15_19_ATTRIBUT_10_POINTS = int.MaxValue;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_15_19_ATTRIBUT_13_POINTS = 5;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_15_19_ATTRIBUT_16_POINTS = 7;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_15_19_ATTRIBUT_18_POINTS = 3;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_15_19_ATTRIBUT_20_POINTS = 1;

        /// <summary>
        /// Row for bucket 20, the only single-value bucket. It has the largest limit in each finite
        /// column except the 16-point one, where it ties with 15-19 at 7.
        /// </summary>
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_20_ATTRIBUT_10_POINTS = int.MaxValue;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_20_ATTRIBUT_13_POINTS = 6;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_20_ATTRIBUT_16_POINTS = 7;
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_20_ATTRIBUT_18_POINTS = 4;
        /// <summary>
        /// At 2, the top bucket allows the most at the 20-point threshold, twice the 1 allowed for
        /// buckets 10-14 and 15-19.
        /// </summary>
        public const int ENTRAINEMENT_LIMITATION_TRANCHE_20_ATTRIBUT_20_POINTS = 2;

        /// <summary>
        /// Physical decline begins at 30; other attributes stop progressing at 32.
        /// </summary>
        public const int AGE_DECLIN_PHYSIQUE = 30;
        /// <summary>
        /// The two-year gap between this age and the physical decline age is the window in which
        /// non-physical attributes can still progress.
        /// </summary>
        public const int AGE_FIN_PROGRESSION_NON_PHYSIQUE = 32;
        #endregion

        #region TYPE EVOLUTION

        /// <summary>
        /// Two evolution direction codes, 0 for progression and 1 for regression. They share their
        /// byte values with the first intensity and position codes.
        /// </summary>
        public const byte TYPE_EVOLUTION_PROGRESSION = 0;
        public const byte TYPE_EVOLUTION_REGRESSION = 1;

        #endregion

        #region SATISFACTION ENTRAINEMENT

        /// <summary>
        /// The satisfaction scale starts at 1, unlike the other code sets in this class, so 0 is
        /// not a satisfaction level. NEUTRE, value 3, is the midpoint of five steps.
        /// </summary>
        public const byte ENTRAINEMENT_SATISFACTION_TRES_INSATISFAIT = 1;
        public const byte ENTRAINEMENT_SATISFACTION_INSATISFAIT = 2;
        public const byte ENTRAINEMENT_SATISFACTION_NEUTRE = 3;
        public const byte ENTRAINEMENT_SATISFACTION_SATISFAIT = 4;
        /// <summary>
        /// Very satisfied is the top of the scale at 5. The levels are contiguous, so a level can
        /// be compared numerically against NEUTRE to tell satisfied from dissatisfied.
        /// </summary>
        public const byte ENTRAINEMENT_SATISFACTION_TRES_SATISFAIT = 5;

        /// <summary>
        /// Maximum training hours.
        /// </summary>
        public const int ENTRAINEMENT_NOMBRE_HEURES_MAX = 6;

        #endregion
    }
}
