/*
 * Holds the finance parameters and transaction-type codes for clubs as a holder class with no
 * behavior. The rate fields are static floats rather than constants, so they are read at run time
 * and any code may reassign them. The TYPE_TRANSAC values are compile-time byte constants. The
 * nested enum reuses six of those byte codes, so callers can move between enum members and raw
 * codes by casting.
 */
using System;

namespace LibCONSTANTES.Equipes
{
    public class Banque_CONSTANTES
    {
        /// <summary>
        /// The class holds only static members, so an instance created through this public
        /// constructor carries no state.
        /// </summary>
        public Banque_CONSTANTES()
        {
        }

        /// <summary>
        /// These rates are stored as fractions of one: multiplying 1,000,000 by 0.05f yields
        /// 50,000, and multiplying it by the 0.4f NCAA administrative rate yields 400,000.
        /// </summary>
        public static float FRAIS_ANNUEL_FONCTIONNEMENT_CLUB = 0.05f;
        public static float FRAIS_ANNUEL_FONCTIONNEMENT_CLUB_NBA = 0.1f;
        public static float FRAIS_ANNUEL_FONCTIONNEMENT_CLUB_NCAA = 0.1f;
        public static float FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF = 0.13f;
        public static float FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF_NBA = 0.13f;
        public static float FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF_NCAA = 0.4f;
        public static float FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF_NON_PRO = 0.07f;
        public static float FRAIS_ANNUEL_IMPOT_TAXE_CHARGE = 0.35f;
        /// <summary>
        /// Unlike the rates above, this is an absolute monthly amount held as an Int32, not a
        /// fraction.
        /// </summary>
        public static Int32 FRAIS_MENSUEL_IMPOT_TAXE_CHARGE_NBA = 3000000;
        /// <summary>
        /// Transaction codes are distinct byte values; since they are const, callers compile them
        /// in and can use them directly as switch labels.
        /// </summary>
        public const Byte TYPE_TRANSAC_PRIME_SIGNATURE = 1;
        public const Byte TYPE_TRANSAC_LICENCIEMENT_STAFF = 2;
        public const Byte TYPE_TRANSAC_SALAIRE_JOUEUR = 3;
        public const Byte TYPE_TRANSAC_CENTRE_FORMATION = 5;
        public const Byte TYPE_TRANSAC_SALAIRE_ADMIN = 6;
        public const Byte TYPE_TRANSAC_FRAIS_CLUB = 7;
        public const Byte TYPE_TRANSAC_FRAIS_DEPLACEMENT = 8;
        public const Byte TYPE_TRANSAC_IMPOT_TAXE = 9;
        public const Byte TYPE_TRANSAC_PRIME_FIN_SAISON = 10;
        public const Byte TYPE_TRANSAC_LICENCIEMENT_JOUEUR = 11;
        public const Byte TYPE_TRANSAC_TRANSFERT_JOUEUR = 12;
        public const Byte TYPE_TRANSAC_AFFLUENCE_SALLE = 13;
        public const Byte TYPE_TRANSAC_TRAVAUX_SALLE = 14;
        public const Byte TYPE_TRANSAC_VISITE_JOUEUR = 15;
        public const Byte TYPE_TRANSAC_INVITATION_VISITE_INFRASTRUCTURES_JOUEUR = 16;
        public const Byte TYPE_TRANSAC_FRAIS_DEPLACEMENT_SCOUT = 17;
        public const Byte TYPE_TRANSAC_SALAIRE_COACH = 18;
        public const Byte TYPE_TRANSAC_SALAIRE_PREPARATEUR_PHYSIQUE = 19;
        public const Byte TYPE_TRANSAC_SALAIRE_ENTRAINEUR_ADJOINT = 20;
        public const Byte TYPE_TRANSAC_SALAIRE_KINE = 21;
        public const Byte TYPE_TRANSAC_SALAIRE_SCOUT1 = 22;
        public const Byte TYPE_TRANSAC_SALAIRE_SCOUT2 = 23;
        public const Byte TYPE_TRANSAC_SALAIRE_SCOUT3 = 24;
        public const Byte TYPE_TRANSAC_ENTRETIEN_SALLE = 25;
        public const Byte TYPE_TRANSAC_VENTES_BOUTIQUES = 26;
        public const Byte TYPE_TRANSAC_VENTES_BUVETTES = 27;
        public const Byte TYPE_TRANSAC_COUT_ANIMATION = 28;
        public const Byte TYPE_TRANSAC_COUT_BUVETTES = 29;
        public const Byte TYPE_TRANSAC_COUT_BOUTIQUES = 30;
        public const Byte TYPE_TRANSAC_AUTRE_RECETTE = 31;
        public const Byte TYPE_TRANSAC_PRIME_RESULTAT = 32;
        public const Byte TYPE_TRANSAC_FRAIS_VOITURE_JOUEUR = 33;
        public const Byte TYPE_TRANSAC_FRAIS_APPARTEMENT_JOUEUR = 34;

        /// <summary>
        /// The enum's underlying type is int, so a member cast to Byte equals the matching
        /// TYPE_TRANSAC constant; for example PaiementStaffKine gives 21.
        /// </summary>
        public enum TypeTransactions
        {
            PaiementStaffPreparateurPhysique = TYPE_TRANSAC_SALAIRE_PREPARATEUR_PHYSIQUE,
            PaiementStaffEntraineur = TYPE_TRANSAC_SALAIRE_ENTRAINEUR_ADJOINT,
            PaiementStaffKine = TYPE_TRANSAC_SALAIRE_KINE,
            PaiementStaffScout1 = TYPE_TRANSAC_SALAIRE_SCOUT1,
            PaiementStaffScout2 = TYPE_TRANSAC_SALAIRE_SCOUT2,
            PaiementStaffScout3 = TYPE_TRANSAC_SALAIRE_SCOUT3
        }
    }
}
