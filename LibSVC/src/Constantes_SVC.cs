/*
 * Holds the codes the service layer writes into tables and message types, as const fields or enum
 * members, plus a few generic holders that pair a key or id with a list. Many values are bound to
 * constants of LibCONSTANTES, LibMEMOIRE or LibMETIER, so both sides keep the same number; the
 * rest are literals. Const values are copied into each caller at compile time, so a changed
 * library constant reaches LibSVC only after LibSVC is rebuilt. An enum declared with byte needs
 * each bound value to fit 0 to 255, and the compiler rejects any value outside that range.
 */
using System;
using System.Collections.Generic;
using LibCONSTANTES.Competitions;
using LibCONSTANTES.Contrats;
using LibCONSTANTES.Equipes;
using LibCONSTANTES.Humains;
using LibCONSTANTES.Messageries;
using LibMEMOIRE.Championnats;

// Codes que seuls les services nomment : valeurs des colonnes et des types de messages qu'ils écrivent et relisent.
// Quand une constante du même sens existe ailleurs, elle en reprend la valeur ; sinon les valeurs sont numérotées dans l'ordre.
namespace LibSVC
{
    internal static class Affinite_CONSTANTES
    {
        /// <summary>
        /// Each member takes the value of its Affinites_CONSTANTES counterpart, so a code read back
        /// from an affinity record compares equal to the library constant. The last two are person
        /// kinds rather than relation kinds, and they hold the same values as
        /// enumAffinitePersonne.Joueur and Coach further down.
        /// </summary>
        public const byte TYPE_AFFINITE_HUMAIN_FRERE = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_FRERE, TYPE_AFFINITE_HUMAIN_COUSIN = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_COUSIN,
            TYPE_AFFINITE_HUMAIN_PERE = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_PERE, TYPE_AFFINITE_HUMAIN_ONCLE = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_ONCLE,
            TYPE_AFFINITE_HUMAIN_FILS = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_FILS, TYPE_AFFINITE_HUMAIN_NEVEU = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_NEVEU,
            TYPE_AFFINITE_HUMAIN_SOEUR = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_SOEUR, TYPE_AFFINITE_HUMAIN_COUSINE = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_COUSINE,
            TYPE_AFFINITE_HUMAIN_MERE = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_MERE, TYPE_AFFINITE_HUMAIN_TANTE = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_TANTE,
            TYPE_AFFINITE_HUMAIN_FILLE = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_FILLE, TYPE_AFFINITE_HUMAIN_NIECE = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_NIECE,
            TYPE_AFFINITE_HUMAIN_AMI_ENFANCE = Affinites_CONSTANTES.TYPE_AFFINITE_AMI_ENFANCE, TYPE_AFFINITE_HUMAIN_COEQUIPIER_EQUIPE_DE_CLUB = Affinites_CONSTANTES.TYPE_AFFINITE_AMI_COEQUIPIER,
            TYPE_AFFINITE_HUMAIN_COACH = Affinites_CONSTANTES.TYPE_AFFINITE_COACH,
            TYPE_AFFINITE_PERSONNE_JOUEUR = Affinites_CONSTANTES.TYPE_PERSONNE_JOUEUR, TYPE_AFFINITE_PERSONNE_COACH = Affinites_CONSTANTES.TYPE_PERSONNE_COACH;
    }

    /// <summary>
    /// Both sexes mirror Humains_CONSTANTES, so a stored sex byte can be compared against either
    /// set with the same result.
    /// </summary>
    internal static class Joueur_CONSTANTES { public const byte SEXE_MASCULIN = Humains_CONSTANTES.SEXE_MASCULIN, SEXE_FEMININ = Humains_CONSTANTES.SEXE_FEMININ; }

    /// <summary>
    /// The enum is nested, so callers write BDD_Option_PartiePreference.TypeAffichageMatchsEnum,
    /// and a cast to or from byte gives the stored option value.
    /// </summary>
    internal static class BDD_Option_PartiePreference { public enum TypeAffichageMatchsEnum : byte { HOME__AWAY = LibCONSTANTES.Options.Options_CONSTANTES.TYPE_AFFICHAGE_MATCHS_DOMICILE_EXTERIEUR, AWAY__HOME = LibCONSTANTES.Options.Options_CONSTANTES.TYPE_AFFICHAGE_MATCHS_EXTERIEUR_DOMICILE } }

    internal enum TYPEETENDUE : byte { TOUTES = 100 }
    internal enum CATEGORIEEQUIPE : byte { CADET = 3 }
    /// <summary>
    /// Professionnels_Espoirs and CatSeniorElite are bound to the same senior constant, so casting
    /// one enum's value to the other yields the matching member.
    /// </summary>
    internal enum CategorieAgeCalendrier : byte { Professionnels_Espoirs = Competitions_CONSTANTES.TYPE_CATEGORIE_AGE_SENIOR }
    internal enum CategorieAge : byte { CatSeniorElite = Competitions_CONSTANTES.TYPE_CATEGORIE_AGE_SENIOR, CatÉquipeNationale = 2 }

    // Types d'informations de ligue (InformationChampionnat_N)
    internal static class CInformationsChampionnat { public static class Type { public const int Coach = 23; } }
    /// <summary>
    /// Members are explicit indexes with gaps (1, 2 and 14). Casting any other int to this enum
    /// still compiles but names no member.
    /// </summary>
    internal enum Informations_ligues_CategoriePourIdx { Nouvelle_Recrutement = 1, Nouveau_Contrat = 2, Transfert_Effectué = 14 }
    /// <summary>
    /// This is a plain int rather than an enum, so it compares with an int code without a cast.
    /// </summary>
    internal static class InformationsCompetitionCode { public const int CODE_INFORMATION_LIGUE_JOUEUR_SIGNE_EKIPE = 32; }

    // Types de messages (MessageEmailTypeN)
    internal static class EmailCode
    {
        /// <summary>
        /// Each code is a Messagerie_CONSTANTES message type. CODE_REFUS_CONTRAT and
        /// CODE_REFUS_CONTRAT_JOUEUR_SUIVI share TYPE_MESSAGE_46, so a message read back under that
        /// type cannot be told apart by its code alone, and a switch cannot list both as separate
        /// cases.
        /// </summary>
        public const int CODE_FIN_OFFRE_TRANSFERT = Messagerie_CONSTANTES.TYPE_MESSAGE_43, CODE_INFORMATION_REFUS_CONTRAT_CLUB_AIDE_CRE = Messagerie_CONSTANTES.TYPE_MESSAGE_45,
            CODE_REFUS_CONTRAT = Messagerie_CONSTANTES.TYPE_MESSAGE_46, CODE_CONTRAT_ACCEPTE = Messagerie_CONSTANTES.TYPE_MESSAGE_47, CODE_REFUS_CONTRAT_JOUEUR_SUIVI = Messagerie_CONSTANTES.TYPE_MESSAGE_46;
    }
    /// <summary>
    /// instructionsADT is a literal, while BILAN_FINANCIER_MENSUEL is bound to a library message
    /// type; both are stored as one byte.
    /// </summary>
    internal enum TypeMessagerie : byte { instructionsADT = 94, BILAN_FINANCIER_MENSUEL = Messagerie_CONSTANTES.TYPE_MESSAGE_95 }

    internal static class CONTRAT_TYPE_NEGOCIATION { public static class TYPE_CONTRAT_NEGOCIATION { public const byte DEMANDE_CONTRAT = 1; } }
    /// <summary>
    /// NON_REPONDU is 0, so default(ContratEtat) and a zeroed byte both read as unanswered.
    /// PROLONGE reuses the accepted-contract code.
    /// </summary>
    internal enum ContratEtat : byte { NON_REPONDU = 0, PROLONGE = Contrats_CONSTANTES.TYPE_CONTRAT_ACCEPTE }
    /// <summary>
    /// This shares Contrats_CONSTANTES.TYPE_CONTRAT_REFUSE, so it compares equal to the library's
    /// refusal code.
    /// </summary>
    internal static class ContratJoueur_Accepte { public const byte REFUSE_AUTO_IRI = Contrats_CONSTANTES.TYPE_CONTRAT_REFUSE; }
    /// <summary>
    /// FREE_AGENT is 0, so a byte left at its default equals it.
    /// </summary>
    internal static class JoueurSituation { public const byte FREE_AGENT = 0; }
    /// <summary>
    /// MODE_DRAFT takes the youth recruitment type, whereas Ctes.TYPE_RECRUTEMENT_CLUB takes the
    /// pro one from the same Recrutements_CONSTANTES.
    /// </summary>
    internal static class TYPE_RECRUTEMENT { public const byte MODE_DRAFT = Recrutements_CONSTANTES.TYPE_RECRUTEMENT_JEUNES; }
    /// <summary>
    /// TypeChampionnat.NBA and ETypeCompetition.INTERNATIONAL_PRO both hold ID_NBA with int as the
    /// underlying type, so after a cast to int either one equals that competition id.
    /// </summary>
    internal enum TypeChampionnat { NBA = Competitions_CONSTANTES.ID_NBA }
    internal enum ETypeCompetition { INTERNATIONAL_PRO = Competitions_CONSTANTES.ID_NBA }
    internal enum Competition_TYPE : byte { NATIONAL = 1 }
    /// <summary>
    /// The explicit cast only changes the type. As a constant expression, it fails to compile if
    /// the source value lies outside 0 to 255.
    /// </summary>
    internal static class TypeCompetition { public const byte FORMATION = (byte)Competitions_CONSTANTES.TYPE_CHAMPIONNAT_ESPOIR; }
    internal enum TYPE_COMPETITION : byte { COUPE_CLUB = Competitions_CONSTANTES.TYPE_COMPETITION_CLUB_COUPE }
    internal enum TypeAssociationEquipe : byte { EQUIPE_SECONDAIRE = Competitions_CONSTANTES.TYPE_ASSOCIATION_EST_COMPETITION_SECONDAIRE }
    /// <summary>
    /// Members after MENEUR count up from 1: ARRIERE is 2, AILIER 3, INTERIEUR 4 and PIVOT 5. Zero
    /// names no position, yet it is what default(TypesPostes) yields.
    /// </summary>
    internal enum TypesPostes { MENEUR = 1, ARRIERE, AILIER, INTERIEUR, PIVOT }
    internal enum TypeStatutContrat : byte
    {
        /// <summary>
        /// Each status mirrors Contrats_CONSTANTES. REMPLACANT holds the same value as
        /// Ctes_Contrat.TYPE_CONTRACTUEL_REMPLACANT further down.
        /// </summary>
        STAR = Contrats_CONSTANTES.STATUS_STAR, TITULAIRE = Contrats_CONSTANTES.STATUS_TITULAIRE_INDISCUTABLE, TITULAIRE_V2 = Contrats_CONSTANTES.STATUS_TITULAIRE,
        SIXIEME_HOMME = Contrats_CONSTANTES.STATUS_6_HOMME, REMPLACANT = Contrats_CONSTANTES.STATUS_REMPLACANT, ROTATION = Contrats_CONSTANTES.STATUS_DERNIERE_ROTATION,
        /// <summary>
        /// AUCUN is bound to the library, so its value is not known to be 0; test against AUCUN
        /// rather than against zero.
        /// </summary>
        NON_PRO = Contrats_CONSTANTES.STATUS_JEUNE_ESPOIR, AUCUN = Contrats_CONSTANTES.STATUS_AUCUN
    }
    internal enum eEquipeType : byte { SOUS_LEQUIPE_PRINCIPALE = 1 }

    internal static class CohesionTypeAffection { public const byte DYNAMIQUE = Cohesion_CONSTANTES.TYPE_AFFECTION_COHESION_POSITIVE; }
    internal static class CohesionTypeCohesion
    {
        /// <summary>
        /// These are const bytes rather than an enum, so they compare directly with byte fields
        /// without a cast. TOUTES comes from the same library as the three cohesion kinds.
        /// </summary>
        public const byte TOUTES = Cohesion_CONSTANTES.TYPE_COHESION_TOUTES, COHESION_ATTAQUE = Cohesion_CONSTANTES.TYPE_COHESION_ATTAQUE,
            COHESION_DEFENSE_INDIVIDUELLE = Cohesion_CONSTANTES.TYPE_COHESION_DEFENSE_INDIVIDUELLE, COHESION_DEFENSE_ZONE = Cohesion_CONSTANTES.TYPE_COHESION_DEFENSE_ZONE;
    }

    // Phases (Phases_CONSTANTES, Championnats_Variables)
    internal static class TypesDeClassements
    {
        public const byte CLASSIQUE = Championnats_Variables.C_TYPE_CLASSEMENT_CLASSIQUE, POULE = Championnats_Variables.C_TYPE_CLASSEMENT_POULES, CONFERENCES = Championnats_Variables.C_TYPE_CLASSEMENT_CONFERENCES;
    }
    internal static class TypesDateDebutDUnePhase { public const byte DATE_FIXE = Phases_CONSTANTES.TYPE_DATE_DEBUT_PHASE_EXACTE, DATE_LIBRE = Phases_CONSTANTES.TYPE_DATE_DEBUT_PHASE_JOUR; }
    internal static class TypesDeProvenance
    {
        /// <summary>
        /// Each provenance code mirrors Phases_CONSTANTES. Being byte constants, they can be stored
        /// without conversion.
        /// </summary>
        public const byte DISPOSITION_INITIALE = Phases_CONSTANTES.TYPE_PROVENANCE_EQUIPES_CHAMPIONNATS, ALL_COMPETITIONS = Phases_CONSTANTES.TYPE_PROVENANCE_EQUIPES_QUALIFIEES_INTERNATIONAL_AUTRE_COMPETITION,
            COMPETITION_PRECEDENTE = Phases_CONSTANTES.TYPE_PROVENANCE_EQUIPES_QUALIFIEES_AUTRE_COMPETITION;
    }
    internal enum TypeProvenanceEquipes
    {
        /// <summary>
        /// Unlike the byte constants of TypesDeProvenance, this enum has int as its underlying
        /// type, so putting one of its values into a byte needs a cast.
        /// </summary>
        POULE = Phases_CONSTANTES.TYPE_BRACKET_PROVENANCE_EQUIPE_PHASE, GROUPE_PHASE_SUISSE = Phases_CONSTANTES.TYPE_BRACKET_PROVENANCE_EQUIPE_PHASE_GROUPE,
        TOUTES_LES_POULES = Phases_CONSTANTES.TYPE_BRACKET_PROVENANCE_EQUIPE_PHASE_CONFERENCE
    }
    internal enum TypeRepartitionTourPlayoffs { SHUFFLE = Phases_CONSTANTES.TYPE_REPARTITION_HASARD }
    internal enum ProvenanceEquipeEnum { PHASE_QUALIFICATION_ANTERIORITE = Phases_CONSTANTES.TYPE_BRACKET_PROVENANCE_EQUIPE_FIXE }
    /// <summary>
    /// DayOfWeek numbers Sunday 0 and Saturday 6, so Dimanche sorts before Samedi, and neither
    /// equals Monday's 1.
    /// </summary>
    internal static class JourDeLaSemaineCompetition { public const System.DayOfWeek Dimanche = System.DayOfWeek.Sunday, Samedi = System.DayOfWeek.Saturday; }

    // Recrutement et contrats
    internal enum TypePeriodeRecrutement : byte { Signatures, RecrutementEstival, RecrutementHivernal, RecrutementExceptionnel }
    /// <summary>
    /// The values are implicit: SignaturesSeulement is 0 and SeulementRenouvellements is 1.
    /// TypePeriodeRecrutement above likewise runs from Signatures 0 to RecrutementExceptionnel 3.
    /// </summary>
    internal enum TypeRenouvellementPossible : byte { SignaturesSeulement, SeulementRenouvellements }
    internal enum TypeContrat : byte
    {
        PigisteMedical = Contrats_CONSTANTES.CONTRAT_TYPE_PIGISTE_MEDICAL, CONTRAT_TYPE_SUPERSTAR = LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.CONTRAT_SUPERSTAR,
        CONTRAT_TYPE_ROSE = LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.CONTRAT_ROSE_RULE, CONTRAT_TYPE_DESIGNATED_PLAYER = LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.CONTRAT_DESIGNATED_PLAYER_ROOKIE,
        /// <summary>
        /// The last three are the literals 40, 41 and 42, placed beside library-bound contract
        /// types. If a library value ever equalled one of them, the two members would become
        /// aliases, and ToString could return either name.
        /// </summary>
        CONTRAT_TYPE_1_PLAYER_EXCEPTION = 40, CONTRAT_TYPE_2_PLAYERS_EXCEPTION = 41, CONTRAT_TYPE_YOUNG_BULL = 42
    }
    /// <summary>
    /// The values are implicit: Pro is 0, Stagiaire 1, Liste 2, BonSupplement 3 and
    /// MoinsDeTrenteMinutes 4.
    /// </summary>
    internal enum enumStatutJoueurEspoir { Pro, Stagiaire, Liste, BonSupplement, MoinsDeTrenteMinutes }
    /// <summary>
    /// Counting starts at 1, so NumeroCinq is 5 and Argent is 6; 0 names no responsibility.
    /// </summary>
    internal enum enumResponsabiliteJoueurEspoir { NumeroUn = 1, NumeroDeux, NumeroTrois, NumeroQuatre, NumeroCinq, Argent }
    /// <summary>
    /// Rien is 0 and is therefore the default value; the run ends with Jeunes1A2Saisons at 6.
    /// </summary>
    internal enum enumContratPromesseJoueurEspoir { Rien, Cadre, Eclosion, Progression, Confirmation, Numero1Jeune, Jeunes1A2Saisons }
    internal enum enumCategorieAge { Espoir = Competitions_CONSTANTES.TYPE_CATEGORIE_AGE_JEUNES }
    /// <summary>
    /// LIGUE1 (1) and enumPays.France (2) below are literals, tied to no library constant.
    /// </summary>
    internal enum enumCompetition { LIGUE1 = 1 }
    internal enum enumPays { France = 2 }
    internal enum enumAffinitePersonne : byte { Joueur = Affinites_CONSTANTES.TYPE_PERSONNE_JOUEUR, Coach = Affinites_CONSTANTES.TYPE_PERSONNE_COACH }

    // Types de staff de Staff_SVC.RechercherMembreStaffParId, dans l'ordre où Banque_SVC.RechercherLeNomDuType les demande :
    // salaire kiné (21), entraîneur adjoint (20), préparateur physique (19), scouts 1 à 3 (22 à 24)
    internal enum TypeStaffEquipeFonction
    {
        President = Staff_CONSTANTES.TYPE_STAFF_KINE, DirecteurSportif = Staff_CONSTANTES.TYPE_STAFF_ENTRAINEUR_ADJOINT, Commercial = Staff_CONSTANTES.TYPE_STAFF_PREPARATEUR_PHYSIQUE,
        ResponsableCentreFormation = Staff_CONSTANTES.TYPE_STAFF_SCOUT_1, ResponsableScouting = Staff_CONSTANTES.TYPE_STAFF_SCOUT_2, ResponsableScoutingInternational = Staff_CONSTANTES.TYPE_STAFF_SCOUT_3
    }

    internal static class ListesTypesGlobal
    {
        /// <summary>
        /// The value follows the LibDAO need phase. Callers reach it through
        /// ListesTypesGlobal.BESOINEQUIPE_ETAPE.
        /// </summary>
        public enum BESOINEQUIPE_ETAPE : byte { PRESELECTION_2_CHOISI = LibDAO.EnumPhaseBesoinJoueurEquipe.DoitRepondreOffre }
        /// <summary>
        /// DEPENSE_APPEL_JOUEUR is bound to the player-visit transaction type, and
        /// DEPENSE_INVIT_VISITE to the facilities-invitation transaction type.
        /// </summary>
        public enum BANQUE_TYPE : byte { DEPENSE_APPEL_JOUEUR = Banque_CONSTANTES.TYPE_TRANSAC_VISITE_JOUEUR, DEPENSE_INVIT_VISITE = Banque_CONSTANTES.TYPE_TRANSAC_INVITATION_VISITE_INFRASTRUCTURES_JOUEUR }
        // Types des manifestations d'intérêt payantes dont BANQUE_TYPE écrit le coût : visite chez le joueur (VisiteCoachChezLeJoueur, 5),
        // invitation à visiter les infrastructures (InvitationVisiteInfrastructures, 6) ; l'appel (AppelJoueur, 3) ne coûte rien
        public static class MANIFESTATION_INTERET_JOUEUR { public const byte APPEL_JOUEUR = 5, INVITATION_VISITE_INFRASTRUCTURES = 6; }
        public static class LONGUEUR_LIBELLES { public const byte COURT = 0; }
        /// <summary>
        /// DEFAULT is 0 and PAS_ACTIF is 1, so a zeroed field reads as DEFAULT.
        /// </summary>
        public static class DEVENIR_PREMIUM { public const byte DEFAULT = 0, PAS_ACTIF = 1; }
    }

    // Divers
    internal enum PRIORITE_EVENEMENT : byte { PRIORITE_EVENEMENT__MEDIUM = 5 }
    internal static class EnumTypeRecompense { public const byte GRANDE_JOURNEE_TYPE = 0; }
    /// <summary>
    /// FORME is 1 and SYMBOLE is 2; 0 is no member.
    /// </summary>
    internal enum TypeRessourceImage { FORME = 1, SYMBOLE = 2 }
    /// <summary>
    /// The language id has int as its underlying type, so comparing it with a numeric id needs a
    /// cast.
    /// </summary>
    internal static class GenericConstantes { public enum ID_LANGUE { ID_ANGLAIS = LibCONSTANTES.Geographie.Langues_CONSTANTES.LANGUE_ANGLAIS } }
    internal static class CompetitionGlobalConstantes { public enum ID_COMPETITION_NATIONALE { ID_4_DIVISION_1 = 1 } }
    // Systeme.Protection : 0 modifiable, 1 visible et testable (CreationPlayController.Charger_Systeme)
    internal static class Memoire_CONSTANTES { public enum PROTECTION : byte { Editable, Visualisable } }

    // Nouvelle partie : tables, colonnes et valeurs qu'elle met à jour (noms des colonnes en minuscules)
    internal static class DynamicTables
    {
        /// <summary>
        /// Table names keep the DYN_ prefix in upper case and the rest in lower case. Queries built
        /// from these strings rely on that spelling matching the stored tables.
        /// </summary>
        public const string J_DYN_JOUEUR = "DYN_joueur", J_DYN_COACH = "DYN_coach", J_DYN_EQUIPE = "DYN_equipe", J_DYN_CONTRAT = "DYN_contrat", J_DYN_CONTRAT_COACH = "DYN_contrat_coach",
            J_DYN_CHAMPIONNAT = "DYN_championnat", J_DYN_DATE = "DYN_date";
    }
    /// <summary>
    /// This is the only static table listed here; its columns sit in StaticChamps, under a class
    /// with the same name.
    /// </summary>
    internal static class StaticTables { public const string STA_COMPETITION_PHASE_BRACKETS = "STA_competition_phase_brackets"; }
    internal static class StaticChamps
    {
        public static class STA_competition_phase_brackets { public const string ID_PHASE = "id_phase", TYPE_PROVENANCE_EQUIPE = "type_provenance_equipe", ID_COMPETITION_EQUIPE_QUALIFIEE = "id_competition_equipe_qualifiee"; }
    }
    internal static class Champs
    {
        /// <summary>
        /// Each nested class is named after its table in DynamicTables, so a column reads as
        /// Champs.DYN_joueur.AGE beside DynamicTables.J_DYN_JOUEUR.
        /// </summary>
        public static class DYN_joueur
        {
            public const string JOUEUR_ID = "joueur_id", JOUEUR_NOM = "joueur_nom", JOUEUR_VALEUR = "joueur_valeur", TEAM_ID = "team_id", AGE = "age", BLESSE = "blesse", FATIGUE = "fatigue",
                FORME = "forme", LOYAUTE = "loyaute", MOYENNE = "moyenne", RETRAITE = "retraite";
        }
        public static class DYN_coach { public const string ID_COACH = "id_coach", EQUIPE_ID = "equipe_id", EQUIPE_NATIONALE_ID = "equipe_nationale_id", ATTRIBUT_CONTROLE_USER = "attribut_controle_user"; }
        public static class DYN_equipe { public const string ID_EQUIPE = "id_equipe", CHAMPIONNAT_ID = "championnat_id", EQUIPE_ASSOCIEE = "equipe_associee", JOUE = "joue", TYPE_RECRUTEMENT = "type_recrutement"; }
        /// <summary>
        /// DYN_contrat and DYN_contrat_coach both name an accepte column and an id_equipe column;
        /// only the coach table adds type_contrat.
        /// </summary>
        public static class DYN_contrat { public const string ACCEPTE = "accepte", ID_EQUIPE = "id_equipe", ID_JOUEUR = "id_joueur"; }
        public static class DYN_contrat_coach { public const string ACCEPTE = "accepte", ID_COACH = "id_coach", ID_EQUIPE = "id_equipe", TYPE_CONTRAT = "type_contrat"; }
        public static class DYN_championnat { public const string ID = "id", JOUE = "joue"; }
        public static class DYN_date { public const string DATE_ANNEE = "date_annee"; }
    }
    internal static class Ctes
    {
        /// <summary>
        /// Constants in one declaration can share a value: BLESSE_NON and TYPE_SIMUL_CPU are both
        /// 0, so only the field a value is compared against tells them apart.
        /// TYPE_RECRUTEMENT_EQUIPE_VIRTUELLE is the literal 3, placed beside the library-bound
        /// TYPE_RECRUTEMENT_CLUB.
        /// </summary>
        public const byte BLESSE_NON = 0, RETRAITE_OUI = LibCONSTANTES.Humains.Retraites_CONSTANTES.EN_RETRAITE, TYPE_SIMUL_CPU = 0, TYPE_SIMUL_FULL_EN_DIRECT = 1,
            TYPE_RECRUTEMENT_CLUB = Recrutements_CONSTANTES.TYPE_RECRUTEMENT_PRO, TYPE_RECRUTEMENT_EQUIPE_VIRTUELLE = 3;
    }
    internal static class Ctes_Coach { public const byte ATTRIBUT_USER_CONTROLE_OUI = 1; }
    internal static class Ctes_Contrat
    {
        /// <summary>
        /// TYPE_CONTRACTUEL_REMPLACANT is a status code rather than a contract type, equal to
        /// TypeStatutContrat.REMPLACANT. TYPE_PLAISIR_CONSTANT is the literal 0.
        /// </summary>
        public const byte TYPE_CONTRAT_COACH_CLUB = Contrats_CONSTANTES.TYPE_CONTRAT_COACH_CLUB, TYPE_CONTRAT_COACH_NATIONALE = Contrats_CONSTANTES.TYPE_CONTRAT_COACH_INTERNATIONAL,
            TYPE_CONTRACTUEL_REMPLACANT = Contrats_CONSTANTES.STATUS_REMPLACANT, TYPE_PLAISIR_CONSTANT = 0, MAJEUR_CONTRAT_IGNORER = Contrats_CONSTANTES.TYPE_CONTRAT_EN_COURS;
    }

    /// <summary>
    /// Callers reach Transfert_Achat through three nested names; its value is the transfer
    /// transaction type of Banque_CONSTANTES.
    /// </summary>
    internal static class LIBCONSTANTES { public static class Constantes_Finances { public enum Type_IdTransaction { Transfert_Achat = Banque_CONSTANTES.TYPE_TRANSAC_TRANSFERT_JOUEUR } } }

    // Types de records et de performances : codes de StatistiquesRecordJoueur
    internal static class StatistiquesMatch
    {
        public static class TypeRecordCompetition
        {
            /// <summary>
            /// These record codes come from StatistiquesRecordJoueur, which is a different source
            /// from the TYPES_RECORD_JOUEUR values used by Types_Performance below.
            /// </summary>
            public const byte POINTS = LibMETIER.Statistiques.StatistiquesRecordJoueur.TYPE_RECORD_POINTS, REBONDS = LibMETIER.Statistiques.StatistiquesRecordJoueur.TYPE_RECORD_REBONDS,
                PASSES_DECISIVES = LibMETIER.Statistiques.StatistiquesRecordJoueur.TYPE_RECORD_PASSES_DECISIVES;
        }
    }
    internal static class LibConstantesMetiers
    {
        public static class Constantes
        {
            public enum Types_Performance : byte
            {
                /// <summary>
                /// The sixteen sources and their order match ENUM_STAT_REFERENCE, so a cast between
                /// the two enums keeps the statistic. For example, MARQUEUR maps to POINTS and
                /// REBONDS_TOTAUX to REBONDS.
                /// </summary>
                TEMPS_DE_JEU = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.TEMPS_JEU, MARQUEUR = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.POINTS, REBONDS_TOTAUX = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.REBONDS,
                REBONDS_DEFENSIFS = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.REBONDS_DEF, REBONDS_OFFENSIFS = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.REBONDS_OFF, PD = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.PASSES_DEC,
                INTERCEPS = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.INTERCEPTIONS, CONTRES = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.CONTRES, TIRS_REUSSIS = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.TIRS_REUSSIS,
                TIRS_TENTES = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.TIRS_TENTES, TIRS_3PTS_REUSSIS = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.TIRS3PTS_REUSSIS, TIRS_3PTS_TENTES = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.TIRS3PTS_TENTES,
                LF_REUSSIS = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.LANCERS_FRANCS_REUSSIS, LF_TENTES = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.LANCERS_FRANCS_TENTES,
                BP = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.BALLES_PERDUES, EVAL = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.EVALUATION
            }
            /// <summary>
            /// PHASE_ARCHIVE is the literal 254, one below the byte maximum of 255.
            /// </summary>
            public enum Types_Competition : byte { PHASE_ARCHIVE = 254 }
            public enum Types_Phase : byte { Saison = Phases_CONSTANTES.TOUTES_PHASES_CONFONDUES }
        }
    }

    /// <summary>
    /// This is bound to the first coach award type of Recompense_Indiv_CONSTANTES and is the only
    /// coach award listed.
    /// </summary>
    internal enum Recompense_Individuelle_Coach : byte { MEILLEUR_COACH = LibCONSTANTES.Recompenses.Recompense_Indiv_CONSTANTES.PREMIER_TYPE_RECOMPENSE_COACH }
    /// <summary>
    /// The values are implicit: PartieDuChampionnat is 0 and PartieDeLeurConference is 1.
    /// </summary>
    internal enum Recompense_Individuelle_Type_Repartition : byte { PartieDuChampionnat, PartieDeLeurConference }

    internal static class Messagerie { public enum CommunicationType { ACTU_FREE_AGENCY = Messagerie_CONSTANTES.TYPE_MESSAGE_11 } }

    // Regroupements d'une clé et de sa liste
    internal class GroupLIBREFORM<K, V> { public GroupLIBREFORM(K cle, V liste) { IdCompetition = cle; Liste = liste; } public K IdCompetition { get; } public V Liste { get; } }
    /// <summary>
    /// GroupeParCompetition, GroupeParCle and aa add nothing to GroupLIBREFORM, and the key stays
    /// in IdCompetition whatever it holds. Both get-only properties are set once in the
    /// constructor, so the references cannot be swapped later, although the contents of a list can
    /// still change.
    /// </summary>
    internal class GroupeParCompetition<K, V> : GroupLIBREFORM<K, V> { public GroupeParCompetition(K cle, V liste) : base(cle, liste) { } }
    internal class GroupeParCle<K, V> : GroupLIBREFORM<K, V> { public GroupeParCle(K cle, V liste) : base(cle, liste) { } }
    internal class aa<K, V> : GroupLIBREFORM<K, V> { public aa(K cle, V liste) : base(cle, liste) { } }
    /// <summary>
    /// ListeEquipes returns the same object as Liste under a second name.
    /// </summary>
    internal class CompetitionEquipes<K, V> : GroupLIBREFORM<K, V> { public CompetitionEquipes(K cle, V liste) : base(cle, liste) { } public V ListeEquipes { get { return Liste; } } }
    /// <summary>
    /// bn holds only a list; the subclasses below add the id that the list is grouped under.
    /// </summary>
    internal class bn<V> { public bn(V liste) { Liste = liste; } public V Liste { get; } }
    /// <summary>
    /// This pairs a country object with a team count. Both type parameters are open, so N need not
    /// be an integer type.
    /// </summary>
    internal class bb<T, N> { public bb(T pays, N nombre) { PaysObjet = pays; NombreEquipes = nombre; } public T PaysObjet { get; } public N NombreEquipes { get; } }
    /// <summary>
    /// This pairs a team object with a forcing flag; as with bb, neither type is constrained.
    /// </summary>
    internal class ClassForMonitoring<T, B> { public ClassForMonitoring(T equipe, B forcer) { EquipeObjet = equipe; ForcerRecrutement = forcer; } public T EquipeObjet { get; } public B ForcerRecrutement { get; } }
    /// <summary>
    /// Deriving from Tuple gives equality and hashing over both parts, so two pairs with equal type
    /// and phase match as dictionary keys. The parts are read back as Item1 and Item2.
    /// </summary>
    internal class PaireTypePhase<A, B> : Tuple<A, B> { public PaireTypePhase(A type, B phase) : base(type, phase) { } }
    internal class CompetitionSeuilPromotion : bn<List<LibMETIER.Competitions.Regles.CompetitionRelegationPromotion>>
    {
        /// <summary>
        /// The future competition id is kept beside the list of relegation and promotion rules that
        /// is handed to bn.
        /// </summary>
        public CompetitionSeuilPromotion(int id_competition_future, List<LibMETIER.Competitions.Regles.CompetitionRelegationPromotion> liste) : base(liste) { IdCompetitionFuture = id_competition_future; }
        public int IdCompetitionFuture { get; }
    }
    internal class EquipePhasePromotion : bn<List<Tuple<LibMETIER.Equipes.Equipe, LibMETIER.Competitions.Phases.PhaseCompetition>>>
    {
        /// <summary>
        /// Each tuple pairs a team with a phase; IdPhase is the id the whole group is keyed on.
        /// </summary>
        public EquipePhasePromotion(int id_phase, List<Tuple<LibMETIER.Equipes.Equipe, LibMETIER.Competitions.Phases.PhaseCompetition>> liste) : base(liste) { IdPhase = id_phase; }
        public int IdPhase { get; }
    }
    internal class TeamStatistiquesMoyennes : bn<List<LibMETIER.Statistiques.StatistiquesMoyennes>>
    {
        /// <summary>
        /// This holds average statistics for one team, keyed by IdEquipe.
        /// </summary>
        public TeamStatistiquesMoyennes(int id_equipe, List<LibMETIER.Statistiques.StatistiquesMoyennes> liste) : base(liste) { IdEquipe = id_equipe; }
        public int IdEquipe { get; }
    }
}

namespace LibSVC.Equipes.Clubs
{
    // Types des équipes associées d'un club (EquipeAssociee.TypeAssociation) : âge = 1, réserve = 2, centre de formation = 3
    internal enum TypeAssociationEnum : byte { CentreFormation = 3 }
}

namespace LibSVC.Statistiques
{
    internal static class ENUM
    {
        /// <summary>
        /// This is the twin of Types_Performance with the same sources in the same order; only the
        /// names differ. POINTS here stands where MARQUEUR stands there, and _3PTS_REUSSIS starts
        /// with an underscore because a C# name cannot begin with a digit.
        /// </summary>
        public enum ENUM_STAT_REFERENCE : byte
        {
            TEMPS_DE_JEU = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.TEMPS_JEU, POINTS = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.POINTS, REBONDS = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.REBONDS,
            REBONDS_DEFENSIFS = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.REBONDS_DEF, REBONDS_OFFENSIFS = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.REBONDS_OFF, PASSES_DECISIVES = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.PASSES_DEC,
            INTERCEPTIONS = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.INTERCEPTIONS, CONTRES = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.CONTRES, TIRS_REUSSIS = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.TIRS_REUSSIS,
            TIRS_TENTES = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.TIRS_TENTES, _3PTS_REUSSIS = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.TIRS3PTS_REUSSIS, _3PTS_TENTES = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.TIRS3PTS_TENTES,
            LF_REUSSIS = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.LANCERS_FRANCS_REUSSIS, LF_TENTES = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.LANCERS_FRANCS_TENTES,
            BALLES_PERDUES = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.BALLES_PERDUES, EVALUATION = LibMETIER.Statistiques.TYPES_RECORD_JOUEUR.EVALUATION
        }
    }
}
