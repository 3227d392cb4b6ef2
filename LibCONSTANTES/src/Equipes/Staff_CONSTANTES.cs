/*
 * Staff type codes, renown bands and salary scales, plus lookups that link them. Renown is a value
 * up to 100 cut into five bands at 20, 40, 60 and 80. One lookup turns a renown value into a band
 * index from 1 to 5, and another picks a salary for a staff type from those same bands. A third
 * goes the other way, from a scout level to a renown value near the middle of a band.
 */
namespace LibCONSTANTES.Equipes
    {
    public class Staff_CONSTANTES
        {
        #region ATTRIBUTS - CONSTANTES

        /// <summary>
        /// Type codes 1 to 4 are the cases RechercherSalaireEnFonctionTypeEtRenommee switches on.
        /// They are ints while that method takes a byte, which compiles because each constant fits
        /// in a byte.
        /// </summary>
        public const int TYPE_STAFF_ENTRAINEUR_ADJOINT = 1;
        public const int TYPE_STAFF_PREPARATEUR_PHYSIQUE = 2;
        public const int TYPE_STAFF_KINE = 3;

        /// <summary>
        /// SCOUT (4) is the code the salary lookup handles. SCOUT_1 to SCOUT_3 use the separate
        /// codes 10 to 12.
        /// </summary>
        public const int TYPE_STAFF_SCOUT = 4;
        public const int TYPE_STAFF_SCOUT_1 = 10; //faiblard
        public const int TYPE_STAFF_SCOUT_2 = 11; //moyen
        public const int TYPE_STAFF_SCOUT_3 = 12; //haut

        /// <summary>
        /// Band indexes from 1 to 5, as returned by RechercherIndexRenommeeEnFonctionDeLaRenommee.
        /// </summary>
        public const byte RENOMMEE_LOCALE = 1;
        public const byte RENOMMEE_REGIONALE = 2;
        public const byte RENOMMEE_NATIONALE = 3;
        public const byte RENOMMEE_INTERNATIONALE = 4;
        public const byte RENOMMEE_MONDIALE = 5;

        /// <summary>
        /// These are inclusive upper bounds: a renown of 20 is still local, while 20.5 is regional.
        /// </summary>
        public const byte RENOMMEE_VALEUR_MAX_LOCALE = 20;
        public const byte RENOMMEE_VALEUR_MAX_REGIONALE = 40;
        public const byte RENOMMEE_VALEUR_MAX_NATIONALE = 60;
        public const byte RENOMMEE_VALEUR_MAX_INTERNATIONALE = 80;
        public const byte RENOMMEE_VALEUR_MAX_MONDIALE =  100;

        #endregion

        #region SALAIRES - CONSTANTES

        /// <summary>
        /// Each scale holds five steps per staff type, step 1 for local renown up to step 5 for
        /// worldwide renown.
        /// </summary>
        public const int STAFF_SALAIRE_AUCUN = 0;

        public const int STAFF_KINE_SALAIRE_1 = 30000;
        public const int STAFF_KINE_SALAIRE_2 = 50000;
        public const int STAFF_KINE_SALAIRE_3 = 75000;
        public const int STAFF_KINE_SALAIRE_4 = 100000;
        public const int STAFF_KINE_SALAIRE_5 = 140000;

        public const int STAFF_PREPARATEUR_PHYSIQUE_SALAIRE_1 = 30000;
        public const int STAFF_PREPARATEUR_PHYSIQUE_SALAIRE_2 = 60000;
        public const int STAFF_PREPARATEUR_PHYSIQUE_SALAIRE_3 = 90000;
        public const int STAFF_PREPARATEUR_PHYSIQUE_SALAIRE_4 = 120000;
        public const int STAFF_PREPARATEUR_PHYSIQUE_SALAIRE_5 = 150000;

        public const int STAFF_SCOUT_SALAIRE_1 = 30000;
        public const int STAFF_SCOUT_SALAIRE_2 = 55000;
        public const int STAFF_SCOUT_SALAIRE_3 = 90000;
        public const int STAFF_SCOUT_SALAIRE_4 = 120000;
        public const int STAFF_SCOUT_SALAIRE_5 = 150000;

        public const int STAFF_MEDECIN_SALAIRE_1 = 30000;
        public const int STAFF_MEDECIN_SALAIRE_2 = 75000;
        public const int STAFF_MEDECIN_SALAIRE_3 = 100000;
        public const int STAFF_MEDECIN_SALAIRE_4 = 170000;
        public const int STAFF_MEDECIN_SALAIRE_5 = 250000;

        /// <summary>
        /// The assistant coach has the widest spread, from 24000 to 200000, an increase of more
        /// than eightfold.
        /// </summary>
        public const int STAFF_ENTRAINEUR_ADJOINT_SALAIRE_1 = 24000;
        public const int STAFF_ENTRAINEUR_ADJOINT_SALAIRE_2 = 50000;
        public const int STAFF_ENTRAINEUR_ADJOINT_SALAIRE_3 = 100000;
        public const int STAFF_ENTRAINEUR_ADJOINT_SALAIRE_4 = 150000;
        public const int STAFF_ENTRAINEUR_ADJOINT_SALAIRE_5 = 200000;

        #endregion

        #region COEFFICIENTS - CONSTANTES
        #endregion

        #region METHODES - STATIQUES

        /// <summary>
        /// Turns a scout level from 1 to 5 into a renown value. Levels 2 to 5 give 30, 50, 70 and
        /// 90, the middle of the regional to worldwide bands. Any other level, such as 0 or 6,
        /// keeps the starting value of 50.
        /// </summary>
        public static byte RechercherRenomeeEnFonctionNiveau (int niveau_scout)
            {
            byte valeur_renomee = 50;

            switch (niveau_scout)
                {
                case 1:
                    valeur_renomee = TYPE_STAFF_SCOUT_1;
                    break;
                case 2:
                    valeur_renomee = 30;
                    break;
                case 3:
                    valeur_renomee = 50;
                    break;
                case 4:
                    valeur_renomee = 70;
                    break;
                case 5:
                    valeur_renomee = 90;
                    break;
                }

            return valeur_renomee;
            }

        /// <summary>
        /// Bounds are tested from the lowest up, so the first match wins. For example, 45 is over
        /// 40 and at most 60, giving 3. Anything above 80 is worldwide, including values over 100
        /// and NaN, since every comparison with NaN is false.
        /// </summary>
        public static byte RechercherIndexRenommeeEnFonctionDeLaRenommee (double renommee)
            {
            if (renommee <= RENOMMEE_VALEUR_MAX_LOCALE)
                return RENOMMEE_LOCALE;
            else
                if (renommee <= RENOMMEE_VALEUR_MAX_REGIONALE)
                return RENOMMEE_REGIONALE;
            else
                    if (renommee <= RENOMMEE_VALEUR_MAX_NATIONALE)
                return RENOMMEE_NATIONALE;
            else
                        if (renommee <= RENOMMEE_VALEUR_MAX_INTERNATIONALE)
                return RENOMMEE_INTERNATIONALE;
            else
                return RENOMMEE_MONDIALE;
            }

        /// <summary>
        /// The salary is chosen from the raw renown value, not the band index, so passing
        /// RENOMMEE_NATIONALE (3) is read as renown 3 and pays step 1. For example, a
        /// physiotherapist at renown 45 gets STAFF_KINE_SALAIRE_3, which is 75000. A byte renown
        /// above 100 matches no branch, and a type with no case (such as 10) also returns 0.
        /// </summary>
        public static double RechercherSalaireEnFonctionTypeEtRenommee (byte type_staff,
                                                                            byte renommee)
            {
            double valeur_salaire = 0;

            switch(type_staff)
                {
                // Every case runs the same ladder against that type's five salary constants. The
                // break ends the case, since C# forbids falling through to the next one.
                case TYPE_STAFF_ENTRAINEUR_ADJOINT:
                    if (renommee <= RENOMMEE_VALEUR_MAX_LOCALE)
                        valeur_salaire = STAFF_ENTRAINEUR_ADJOINT_SALAIRE_1;
                    else
                        if (renommee <= RENOMMEE_VALEUR_MAX_REGIONALE)
                        valeur_salaire = STAFF_ENTRAINEUR_ADJOINT_SALAIRE_2;
                    else
                            if (renommee <= RENOMMEE_VALEUR_MAX_NATIONALE)
                        valeur_salaire = STAFF_ENTRAINEUR_ADJOINT_SALAIRE_3;
                    else
                                if (renommee <= RENOMMEE_VALEUR_MAX_INTERNATIONALE)
                        valeur_salaire = STAFF_ENTRAINEUR_ADJOINT_SALAIRE_4;
                    else
                                    if (renommee <= RENOMMEE_VALEUR_MAX_MONDIALE)
                        valeur_salaire = STAFF_ENTRAINEUR_ADJOINT_SALAIRE_5;
                    break;
                case TYPE_STAFF_PREPARATEUR_PHYSIQUE:
                    if (renommee <= RENOMMEE_VALEUR_MAX_LOCALE)
                        valeur_salaire = STAFF_PREPARATEUR_PHYSIQUE_SALAIRE_1;
                    else
                        if (renommee <= RENOMMEE_VALEUR_MAX_REGIONALE)
                        valeur_salaire = STAFF_PREPARATEUR_PHYSIQUE_SALAIRE_2;
                    else
                            if (renommee <= RENOMMEE_VALEUR_MAX_NATIONALE)
                        valeur_salaire = STAFF_PREPARATEUR_PHYSIQUE_SALAIRE_3;
                    else
                                if (renommee <= RENOMMEE_VALEUR_MAX_INTERNATIONALE)
                        valeur_salaire = STAFF_PREPARATEUR_PHYSIQUE_SALAIRE_4;
                    else
                                    if (renommee <= RENOMMEE_VALEUR_MAX_MONDIALE)
                        valeur_salaire = STAFF_PREPARATEUR_PHYSIQUE_SALAIRE_5;
                    break;
                case TYPE_STAFF_KINE:
                    if (renommee <= RENOMMEE_VALEUR_MAX_LOCALE)
                        valeur_salaire = STAFF_KINE_SALAIRE_1;
                    else
                        if (renommee <= RENOMMEE_VALEUR_MAX_REGIONALE)
                        valeur_salaire = STAFF_KINE_SALAIRE_2;
                    else
                            if (renommee <= RENOMMEE_VALEUR_MAX_NATIONALE)
                        valeur_salaire = STAFF_KINE_SALAIRE_3;
                    else
                                if (renommee <= RENOMMEE_VALEUR_MAX_INTERNATIONALE)
                        valeur_salaire = STAFF_KINE_SALAIRE_4;
                    else
                                    if (renommee <= RENOMMEE_VALEUR_MAX_MONDIALE)
                        valeur_salaire = STAFF_KINE_SALAIRE_5;
                    break;
                case TYPE_STAFF_SCOUT:
                    if (renommee <= RENOMMEE_VALEUR_MAX_LOCALE)
                        valeur_salaire = STAFF_SCOUT_SALAIRE_1;
                    else
                        if (renommee <= RENOMMEE_VALEUR_MAX_REGIONALE)
                        valeur_salaire = STAFF_SCOUT_SALAIRE_2;
                    else
                            if (renommee <= RENOMMEE_VALEUR_MAX_NATIONALE)
                        valeur_salaire = STAFF_SCOUT_SALAIRE_3;
                    else
                                if (renommee <= RENOMMEE_VALEUR_MAX_INTERNATIONALE)
                        valeur_salaire = STAFF_SCOUT_SALAIRE_4;
                    else
                                    if (renommee <= RENOMMEE_VALEUR_MAX_MONDIALE)
                        valeur_salaire = STAFF_SCOUT_SALAIRE_5;
                    break;

                }

            return valeur_salaire;
            }

        #endregion

        }
    }
