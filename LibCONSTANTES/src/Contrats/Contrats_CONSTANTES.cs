/*
 * Byte codes for contract, transfer and loan states, player status and role, playing-time promises
 * and recruitment needs. Three static helpers turn a promise code into minutes, list the status
 * codes, and map a club budget to a recruitment reputation. The helpers keep no state and read
 * only the constants declared beside them. The recruitment window dates are static fields because
 * DateTime cannot be const, so they are evaluated once, when the class is first used.
 */
using System;
using System.Collections.Generic;

namespace LibCONSTANTES.Contrats
{
public class Contrats_CONSTANTES
{
    /// <summary>
    /// Contract state codes; the transfer and loan states below reuse 0 to 4 and 0 to 2.
    /// </summary>
    public const byte TYPE_CONTRAT_EN_COURS = 0;
    public const byte TYPE_CONTRAT_ACCEPTE = 1;
    public const byte TYPE_OFFRE_CONTRAT = 2;
    public const byte TYPE_OFFRE_CONTRAT_TRANSFERT = 3;
    public const byte TYPE_CONTRAT_ANCIEN = 4;
    public const byte TYPE_CONTRAT_REFUSE = 5;

    public const byte TYPE_TRANSFERT_NON_ACCEPTE = 0;
    public const byte TYPE_TRANSFERT_ATTENTE_JOUEUR = 1;
    public const byte TYPE_TRANSFERT_NEGOCIATIONS_JOUEUR = 2;
    public const byte TYPE_TRANSFERT_NEGOCIATIONS_JOUEUR_REFLEXION = 3;
    public const byte TYPE_TRANSFERT_ANCIEN = 4;

    public const byte TYPE_PRET_OFFRE = 0;
    public const byte TYPE_PRET_ACCEPTE = 1;
    public const byte TYPE_PRET_ANCIEN = 2;

    public const byte CONTRAT_TYPE_CLASSIQUE = 0;
    public const byte CONTRAT_TYPE_PRET = 1;
    public const byte CONTRAT_TYPE_JEUNE = 2;
    public const byte CONTRAT_TYPE_PIGISTE_MEDICAL = 3;

    public const byte TYPE_CONTRAT_COACH_CLUB = 0;
    public const byte TYPE_CONTRAT_COACH_INTERNATIONAL = 1;

    /// <summary>
    /// Codes 1 to 7 stand for 10 to 40 minutes in steps of 5; RechercherLeNombreDeMinutesPromises
    /// does the mapping.
    /// </summary>
    public const byte PROMESSE_TPS_JEU_AUCUNE = 0;
    public const byte PROMESSE_TPS_JEU_10 = 1;
    public const byte PROMESSE_TPS_JEU_15 = 2;
    public const byte PROMESSE_TPS_JEU_20 = 3;
    public const byte PROMESSE_TPS_JEU_25 = 4;
    public const byte PROMESSE_TPS_JEU_30 = 5;
    public const byte PROMESSE_TPS_JEU_35 = 6;
    public const byte PROMESSE_TPS_JEU_40 = 7;

    /// <summary>
    /// Status codes run from star at 0 to young prospect at 6, and the no-status code 7 comes after
    /// them.
    /// </summary>
    public const byte STATUS_AUCUN = 7;
    public const byte STATUS_STAR = 0;
    public const byte STATUS_TITULAIRE_INDISCUTABLE = 1;
    public const byte STATUS_TITULAIRE = 2;
    public const byte STATUS_6_HOMME = 3;
    public const byte STATUS_REMPLACANT = 4;
    public const byte STATUS_DERNIERE_ROTATION = 5;
    public const byte STATUS_JEUNE_ESPOIR = 6;

    public const byte RESPONSABILITE_LEADER_OFFENSIF = 1;
    public const byte RESPONSABILITE_LEADER_SPIRITUEL = 2;
    public const byte RESPONSABILITE_LEADER_DEFENSIF = 3;
    public const byte RESPONSABILITE_ORGANISATEUR = 4;
    public const byte RESPONSABILITE_IMPLICATION_HOMOGENE = 5;
    public const byte RESPONSABILITE_AUCUNE = 6;

    public const int PRIX_VOITURE = 10000;
    public const int PRIX_APPARTEMENT = 1000;

    public const byte BESOIN_AGE_AUCUN = 0;
    public const byte BESOIN_AGE_JEUNE = 1;
    public const byte BESOIN_AGE_VIEUX = 2;
    public const byte BESOIN_AGE_NORMAL = 3;

    /// <summary>
    /// European and youth both use 0, so a switch cannot have both as case labels, and a stored 0
    /// does not tell them apart.
    /// </summary>
    public const byte BESOIN_CONTRAT_EUROPEEN = 0;
    public const byte BESOIN_CONTRAT_JEUNE = 0;
    public const byte BESOIN_CONTRAT_NBA_GROS_JOUEUR = 1;
    public const byte BESOIN_CONTRAT_NBA_NORMAL = 2;
    public const byte BESOIN_CONTRAT_NBA_RENFORT = 3;
    public const byte BESOIN_CONTRAT_EUROPEEN_RENFORT = 4;
    public const byte BESOIN_CONTRAT_NBA_RENFORT_TRADE = 5;

    public const byte BESOIN_EXCEP_AUCUN = 0;
    public const byte BESOIN_EXCEP_LEVEL = 1;
    public const byte BESOIN_EXCEP_MINIMUM = 2;

    /// <summary>
    /// NBA is 3 and American is 4, declared out of value order.
    /// </summary>
    public const byte BESOIN_ETRANGER_AUCUN = 0;
    public const byte BESOIN_ETRANGER_SAUF_AMERICAIN = 1;
    public const byte BESOIN_ETRANGER_TOUS = 2;
    public const byte BESOIN_ETRANGER_AMERICAIN = 4;
    public const byte BESOIN_ETRANGER_NBA = 3;

    public const byte BESOIN_PHASE_EN_RECHERCHE_MANQUE = 0;
    public const byte BESOIN_PHASE_EN_RECHERCHE_RENFORT = 1;
    public const byte BESOIN_PHASE_ATTENTE_JOUEUR = 2;
    public const byte BESOIN_PHASE_ATTENTE_EQUIPE = 3;
    public const byte BESOIN_PHASE_ANALYSE = 4;
    public const byte BESOIN_PHASE_MANIFESTATION_INTERET_JOUEUR = 5;

    public const byte BESOIN_EST_SANS_NATIONALITE = 0;
    public const byte BESOIN_EST_DU_PAYS = 1;
    public const byte BESOIN_EST_ETRANGER = 2;
    public const byte BESOIN_EST_AMERICAIN = 3;

    public const byte BESOIN_J_STAR = 1;
    public const byte BESOIN_J_BON = 2;
    public const byte BESOIN_J_AUTRE = 0;

    public const byte TYPE_NEGOCIATION_AUCUNE = 0;
    public const byte TYPE_NEGOCIATION_REFUSE_NEGOCIATION = 1;
    public const byte TYPE_NEGOCIATION_REFUSE = 2;

    /// <summary>
    /// The winter end falls on the day before the winter start, and the summer start comes before
    /// the summer end in the same year.
    /// </summary>
    public static System.DateTime DateFinRecrutementEstival = new System.DateTime(2010, 12, 31);
    public static System.DateTime DateDebutRecrutementEstival = new System.DateTime(2010, 7, 1);
    public static System.DateTime DateFinRecrutementHivernal = new System.DateTime(2010, 3, 1);
    public static System.DateTime DateDebutRecrutementHivernal = new System.DateTime(2010, 3, 2);
    
    public const int BUDGET_TRES_HAUT = 15000000;
    public const int BUDGET_HAUT = 11000000;

    public const byte NOMBRE_CONTRATS_PAR_BESOIN = 4;

    /// <summary>
    /// Maps a promise code to minutes through the switch; PROMESSE_TPS_JEU_AUCUNE and any unknown
    /// code fall through to 0. Example: code 4 (PROMESSE_TPS_JEU_25) returns 25.
    /// </summary>
    public static int RechercherLeNombreDeMinutesPromises(byte type_promesse)
    {
        int o = 0;
        switch(type_promesse)
        {
        case PROMESSE_TPS_JEU_10:
            o = 10;
            break;
        case PROMESSE_TPS_JEU_15:
            o = 15;
            break;
        case PROMESSE_TPS_JEU_20:
            o = 20;
            break;
        case PROMESSE_TPS_JEU_25:
            o = 25;
            break;
        case PROMESSE_TPS_JEU_30:
            o = 30;
            break;
        case PROMESSE_TPS_JEU_35:
            o = 35;
            break;
        case PROMESSE_TPS_JEU_40:
            o = 40;
            break;
        }
        return o;
    }

    /// <summary>
    /// Builds a new list on each call, in the order star, undisputed starter, starter, sixth man,
    /// substitute, last rotation. When both flags are true, the young-prospect code is added before
    /// the no-status code, giving at most 8 entries.
    /// </summary>
    public static List<byte> RechercherTousLesStatutsPossibles(bool inclure_aucun, bool inclure_jeune)
    {
        List<byte> o = new List<byte>() { STATUS_STAR, STATUS_TITULAIRE_INDISCUTABLE, STATUS_TITULAIRE,
            STATUS_6_HOMME, STATUS_REMPLACANT, STATUS_DERNIERE_ROTATION };
        if (inclure_jeune)
            o.Add(STATUS_JEUNE_ESPOIR);
        if (inclure_aucun)
            o.Add(STATUS_AUCUN);
        return o;
    }

    /// <summary>
    /// Checks budget thresholds from the highest down and returns at the first one strictly
    /// exceeded, so a budget equal to a threshold drops to the next band. Example: 11,000,000 is
    /// not above BUDGET_HAUT but is above 9,000,000, giving 80; 15,000,001 gives 90.
    /// </summary>
    public static int RechercherReputationRecrutementFromBudget(int budget)
    {
        if (budget > BUDGET_TRES_HAUT)
            return 90;
        else if (budget > BUDGET_HAUT)
            return 85;
        else if (budget > 9000000)
            return 80;
        else if (budget > 6500000)
            return 70;
        else if (budget > 4000000)
            return 65;
        else if (budget > 2000000)
            return 50;
        else if (budget > 1000000)
            return 30;
        // Budgets of 1,000,000 or less, including zero and negatives, get the floor value 10.
        return 10;
    }
}
}
