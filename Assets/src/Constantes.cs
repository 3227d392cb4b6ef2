/*
 * Gives the interface short names for codes, mostly by re-exporting constants from the
 * LibCONSTANTES libraries, the system library and the search prefabs. Many of the names differ
 * from their sources. A few values are defined locally instead. Several classes alias the same two
 * match-display values under different names. Being const, each value is copied into the code that
 * uses it at compile time.
 */
using LibCONSTANTES;
using LibCONSTANTES.Competitions;
using LibCONSTANTES.Equipes;
using LibCONSTANTES.IHM;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Options;
using LibMETIER.Systemes.ElementsSystemes;

// Constantes de l'interface, alignées sur les valeurs des bibliothèques et de la base.

public static class Simulation
{
    // Types d'action du journal d'un match (LogAction.TypeAction).
    public static class TypeAction
    {
        /// <summary>
        /// Each code is the library's own match log value, so comparisons against
        /// LogAction.TypeAction use the same numbers the simulation writes.
        /// </summary>
        public const byte REUSSIR_TIR_TROIS_POINTS = Matchs_CONSTANTES.TYPE_LOG_ACTION_3PTS_REUSSI;
        public const byte RATER_TIR_TROIS_POINTS = Matchs_CONSTANTES.TYPE_LOG_ACTION_3PTS_RATE;
        public const byte REUSSIR_TIR_DEUX_POINTS_HORS_RAQUETTE = Matchs_CONSTANTES.TYPE_LOG_ACTION_2PTS_REUSSI;
        public const byte RATER_TIR_DEUX_POINTS_HORS_RAQUETTE = Matchs_CONSTANTES.TYPE_LOG_ACTION_2PTS_RATE;
        /// <summary>
        /// Names differ from their sources: the end-of-24-seconds pair maps to the drive codes, the
        /// in-the-paint pair to the inside-shot codes, and the outside-the-paint pair to the plain
        /// two-point codes.
        /// </summary>
        public const byte REUSSIR_TIR_DEUX_POINTS_EN_FIN_DE_24_SECONDES = Matchs_CONSTANTES.TYPE_LOG_ACTION_DRIVE_REUSSI;
        public const byte RATER_TIR_DEUX_POINTS_EN_FIN_DE_24_SECONDES = Matchs_CONSTANTES.TYPE_LOG_ACTION_DRIVE_RATE;
        public const byte REUSSIR_TIR_DEUX_POINTS_DANS_LA_RAQUETTE = Matchs_CONSTANTES.TYPE_LOG_ACTION_TIR_INTERIEUR_REUSSI;
        public const byte RATER_TIR_DEUX_POINTS_DANS_LA_RAQUETTE = Matchs_CONSTANTES.TYPE_LOG_ACTION_TIR_INTERIEUR_RATE;
        public const byte REUSSIR_LANCER_FRANC = Matchs_CONSTANTES.TYPE_LOG_ACTION_LF_REUSSI;
        public const byte RATER_LANCER_FRANC = Matchs_CONSTANTES.TYPE_LOG_ACTION_LF_RATE;
        /// <summary>
        /// DEPOSSEDER is the interception code, and COUP_DEFENSIF and COUP_OFFENSIF are the
        /// defensive and offensive rebound codes.
        /// </summary>
        public const byte DEPOSSEDER = Matchs_CONSTANTES.TYPE_LOG_ACTION_INTERCEPTION;
        public const byte MARCHER_BALLE_EN_MAIN = Matchs_CONSTANTES.TYPE_LOG_ACTION_MARCHER;
        public const byte PERDRE_LA_BALLE = Matchs_CONSTANTES.TYPE_LOG_ACTION_BALLE_PERDUE;
        public const byte FAUTE_DEFENSIVE = Matchs_CONSTANTES.TYPE_LOG_ACTION_FAUTE_DEFENSIVE;
        public const byte FAUTE_OFFENSIVE = Matchs_CONSTANTES.TYPE_LOG_ACTION_FAUTE_OFFENSIVE;
        public const byte SUBIR_FAUTE = Matchs_CONSTANTES.TYPE_LOG_ACTION_PROVOQUEE;
        public const byte CONTRER = Matchs_CONSTANTES.TYPE_LOG_ACTION_CONTRE;
        /// <summary>
        /// CONTRER and CONTRER_TIR map to two separate library codes, a block and a blocked shot.
        /// </summary>
        public const byte CONTRER_TIR = Matchs_CONSTANTES.TYPE_LOG_ACTION_TIR_CONTRE;
        public const byte COUP_DEFENSIF = Matchs_CONSTANTES.TYPE_LOG_ACTION_REBOND_DEFENSIF;
        public const byte COUP_OFFENSIF = Matchs_CONSTANTES.TYPE_LOG_ACTION_REBOND_OFFENSIF;
        public const byte PASSE_DECISIVE = Matchs_CONSTANTES.TYPE_LOG_ACTION_PASSE_DECISIVE;
    }
}

// Types de ListPageTransfer / ListAffichageTrades : envoyés (0-4) et reçus ("réduits", +10).
public static class ConstantesTransfert
{
    public const byte TYPE_CONTRAT = ListPageTransfer.TYPE_CONTRAT_ENVOYE;
    public const byte TYPE_TRADE = ListPageTransfer.TYPE_TRADE_ENVOYE;
    public const byte TYPE_PRET = ListPageTransfer.TYPE_PRET_ENVOYE;
    public const byte TYPE_TRANSFERT = ListPageTransfer.TYPE_ACHAT_ENVOYE;
    public const byte TYPE_JOUEUR_SUIVI = ListPageTransfer.TYPE_JOUEUR_APPROCHE;
    public const byte TYPE_CONTRAT_REDUIT = ListPageTransfer.TYPE_CONTRAT_RECU;
    public const byte TYPE_TRADE_REDUIT = ListPageTransfer.TYPE_TRADE_RECU;
    public const byte TYPE_PRET_REDUIT = ListPageTransfer.TYPE_PRET_RECU;
    public const byte TYPE_TRANSFERT_REDUIT = ListPageTransfer.TYPE_ACHAT_RECU;
    /// <summary>
    /// These four are aliases: TRANSFERT_REDUIT_ENVOYE equals TYPE_TRANSFERT, the sent purchase
    /// type, and TRANSFERT_REDUIT_RECUS equals TYPE_TRANSFERT_REDUIT, the received one.
    /// </summary>
    public const byte TRANSFERT_REDUIT_ENVOYE = TYPE_TRANSFERT;
    public const byte TRANSFERT_REDUIT_RECUS = TYPE_TRANSFERT_REDUIT;
    public const byte TRADE_ENVOYES = TYPE_TRADE;
    public const byte TRADE_RECUS = TYPE_TRADE_REDUIT;
}

public static class DefinitionCarriereType
{
    /// <summary>
    /// Career statistic codes 0 to 14 are defined here rather than taken from a library, and each
    /// is distinct.
    /// </summary>
    public const byte NbPoints = 0, NbTirsReussis = 1, NbTirsTentes = 2, NbTirs3ptsReussis = 3, NbTirs3ptsRates = 4, NbLancersFrancsReussis = 5;
    public const byte NbLancersFrancsRates = 6, NbRebondsOffensifs = 7, NbRebondsDefensifs = 8, NbPassesDecisives = 9, NbInterceptions = 10;
    public const byte NbPertesDeBalle = 11, NbMinuteJouees = 12, PourcentageContre = 13, PourcentageDesFautesProvoquees = 14;
}

public static class Sexe
{
    /// <summary>
    /// Masculin, MASCULIN and H are one value under three names, as are Feminin and FEMININ.
    /// </summary>
    public const byte Masculin = LibCONSTANTES.Humains.Humains_CONSTANTES.SEXE_MASCULIN, MASCULIN = Masculin, H = Masculin;
    public const byte Feminin = LibCONSTANTES.Humains.Humains_CONSTANTES.SEXE_FEMININ, FEMININ = Feminin;
}

public static class EnumSexeNames
{
    /// <summary>
    /// The two sex codes come from the library; only TOUS is a local literal.
    /// </summary>
    public const byte MASCULIN = Sexe.Masculin, FEMININ = Sexe.Feminin, TOUS = 2;
}

public static class DefinitionGenre
{
    /// <summary>
    /// MASCULIN maps to the masculine singular subject type, which has no "singular" in its name
    /// here.
    /// </summary>
    public const byte MASCULIN = IHM_CONSTANTES.TYPE_SUJET_MASCULIN_SINGULIER;
    public const byte FEMININ_SINGULIER = IHM_CONSTANTES.TYPE_SUJET_FEMININ_SINGULIER;
}

// Types d'image de GridInfoController.Init (voir VisuelPhoto).
public static class EquipesType
{
    /// <summary>
    /// NBA and COACH are VisuelPhoto image types, while COMPETITIONS is a local literal.
    /// </summary>
    public const int NBA = VisuelPhoto.TYPE_EQUIPE, COMPETITIONS = 2, COACH = VisuelPhoto.TYPE_COACH;
}

public static class TypeFinSysteme
{
    /// <summary>
    /// The shot-ending types of a system are mapped from TypeFinDuSysteme: behind the arc,
    /// mid-range, penetration and inside shot.
    /// </summary>
    public const int PERIMETRE_3 = TypeFinDuSysteme.TIRDERRIERELARC, PERIMETRE_2 = TypeFinDuSysteme.TIRDUSYSTEMEMILIEUDETERRAIN;
    public const int DRIVE = TypeFinDuSysteme.PENETRATION, INTERIEUR = TypeFinDuSysteme.TIRINTERIEUR;
}

// Postes du staff (Tag des boutons de SummaryStaffController) : 1 à 3, puis les scouts 10 à 12.
public static class ConstantesCategorieStaff
{
    public const byte IDENTIFIANT_ENTRAINEUR_ADJOINT = Staff_CONSTANTES.TYPE_STAFF_ENTRAINEUR_ADJOINT, IDENTIFIANT_PREPARATEUR_PHYSIQUE = Staff_CONSTANTES.TYPE_STAFF_PREPARATEUR_PHYSIQUE, IDENTIFIANT_KINE = Staff_CONSTANTES.TYPE_STAFF_KINE;
    /// <summary>
    /// The three scout posts map in order to scout types 1, 2 and 3.
    /// </summary>
    public const byte IDENTIFIANT_SCOUT_STAFF = Staff_CONSTANTES.TYPE_STAFF_SCOUT_1, IDENTIFIANT_SCOUT_TEAM = Staff_CONSTANTES.TYPE_STAFF_SCOUT_2, IDENTIFIANT_SCOUT_CENTER = Staff_CONSTANTES.TYPE_STAFF_SCOUT_3;
}

// SimulationInformation.TypeInformation (voir SimulationInformations_SVC).
public static class TypeInformation
{
    /// <summary>
    /// Information types 1 to 10 are local literals, not library values.
    /// </summary>
    public const byte RESULTAT_MATCH = 1, SIGNATURE_JOUEUR = 2, SIGNATURE_STAFF = 3, EMAIL_PERSONNEL = 4, BLESSURE = 5, TRADE_REUSSI = 6;
    public const byte RECORD = 7, STAT = 8, STAT_JOUEUR = 9, STAT_EQUIPE = 10;
}

public static class JoueurStatut
{
    /// <summary>
    /// Pro is a local 0, while Espoir and Reserve are the library's youth and reserve association
    /// types.
    /// </summary>
    public const byte Pro = 0, Espoir = Equipes_CONSTANTES.TYPE_ASSOCIATION_EST_JEUNE, Reserve = Equipes_CONSTANTES.TYPE_ASSOCIATION_EST_RESERVE;
}

/// <summary>
/// Members are numbered 0 to 3 in declaration order.
/// </summary>
public enum TypeRecompenseIndividuelle : byte { MeilleurJoueur, MeilleurRecrue, MeilleurJeune21, CinqDuMois }

// Ordre des équipes d'un match (Parameters.TYPE_AFFICHAGE_MATCHS) : 0 domicile d'abord, 1 extérieur d'abord.
public static class TypeAffichageMatchs
{
    public const byte HOME_VISITOR = Options_CONSTANTES.TYPE_AFFICHAGE_MATCHS_DOMICILE_EXTERIEUR, VISITOR_HOME = Options_CONSTANTES.TYPE_AFFICHAGE_MATCHS_EXTERIEUR_DOMICILE;
}

public static class ETypeAffichageEquipeMatch
{
    /// <summary>
    /// This class and the four after it rename the same two TypeAffichageMatchs values, so, for
    /// example, OptionsAffichage_TYPEdata.NOM_EQUIPE equals VISITOR_HOME.
    /// </summary>
    public const byte HOME_AWAY = TypeAffichageMatchs.HOME_VISITOR, AWAY_HOME = TypeAffichageMatchs.VISITOR_HOME;
}

public static class TYPE_AFFICHAGE_MATCH
{
    public const byte TAB_MATCH = TypeAffichageMatchs.HOME_VISITOR, TAB_EXTERIEUR = TypeAffichageMatchs.VISITOR_HOME;
}

public static class TYPE_DE_PREPARATION_DE_MATCH
{
    public const byte NORMALE = TypeAffichageMatchs.HOME_VISITOR, INVERSEE = TypeAffichageMatchs.VISITOR_HOME;
}

public static class OptionsAffichage_TYPEdata
{
    public const byte DOMICILE_EXTERIEUR = TypeAffichageMatchs.HOME_VISITOR, NOM_EQUIPE = TypeAffichageMatchs.VISITOR_HOME;
}

public static class DisplayMatch
{
    public const byte HomeFirst = TypeAffichageMatchs.HOME_VISITOR, AwayFirst = TypeAffichageMatchs.VISITOR_HOME;
}

public static class EnumDisponibilite
{
    /// <summary>
    /// Availability codes come from the recruitment constants: not filled in, available for trade,
    /// and not available for trade.
    /// </summary>
    public const byte Inconnue = Recrutements_CONSTANTES.TYPE_DISPONIBILITE_NON_RENSEIGNEE;
    public const byte Disponible = Recrutements_CONSTANTES.TYPE_DISPONIBILITE_NBA_DISPONIBLE_TRADE;
    public const byte Intransferable = Recrutements_CONSTANTES.TYPE_DISPONIBILITE_NBA_NON_DISPONIBLE_TRADE;
}

public enum ChoixJeuneRecompenseCompetition { PrendTout, PrendPasTout, PrendTousleMois, PrendPasCoupe }

/// <summary>
/// Members start at 1, so the enum's default value 0 has no name.
/// </summary>
public enum JoueurEtatAutres : byte { BlessureMineure = 1, BlessureGrave = 2 }

/// <summary>
/// Its only member takes the library's retired value.
/// </summary>
public enum JoueurEtatRetraite : byte { Retraite = LibCONSTANTES.Humains.Retraites_CONSTANTES.EN_RETRAITE }

public static class Enumerations
{
    /// <summary>
    /// Each nested enum counts from 0 in declaration order.
    /// </summary>
    public enum TYPE_TYPEJEUCOACH { STANDARD, EFFICACE }
    public enum TYPE_RAPIDITECOACH { PAS_RAPIDE, RAPIDE }
    public enum TYPE_SAGACITECOACH { PEU_SAGACE, MOYENNEMENT_SAGACE, SAGACE }
}

public enum EnumTypeAffichageStatistiques { Moyennes, Cumulees }

// PhaseCompetition.TypeClassement.
public static class TypesPhaseCompetition
{
    /// <summary>
    /// PHASE_ELIMINATOIRE is a local 3 beside three library phase types, and
    /// COMPETITION_INTERNATIONALE_GROUPE is an int, not a byte.
    /// </summary>
    public const byte PHASE_NORMALE = CompetitionConstantes.PHASE_COMPETITION_TYPE_CLASSEMENT_CLASSIQUE, PHASE_POULE = CompetitionConstantes.PHASE_COMPETITION_TYPE_CLASSEMENT_POULES;
    public const byte PHASE_CONFERENCE = CompetitionConstantes.PHASE_COMPETITION_TYPE_CLASSEMENT_CONFERENCES, PHASE_ELIMINATOIRE = 3;
    public const int COMPETITION_INTERNATIONALE_GROUPE = 0;
}

// EquipeClub.TypeRecrutement.
public static class TypeRecrutementEquipeClub
{
    /// <summary>
    /// PRINCIPAL_UNIQUEMENT is the pro recruitment type, PRINCIPAL_PUIS_AGENTS_LIBRES the NBA one,
    /// and AGENTS_LIBRES_UNIQUEMENT the youth one.
    /// </summary>
    public const byte PRINCIPAL_UNIQUEMENT = Recrutements_CONSTANTES.TYPE_RECRUTEMENT_PRO, PRINCIPAL_PUIS_AGENTS_LIBRES = Recrutements_CONSTANTES.TYPE_RECRUTEMENT_NBA;
    public const byte AGENTS_LIBRES_UNIQUEMENT = Recrutements_CONSTANTES.TYPE_RECRUTEMENT_JEUNES;
}

// Coach.RechercherContratFromType : 0 club, 1 sélection.
public enum TypeSaison : byte { CLUB = LibCONSTANTES.Contrats.Contrats_CONSTANTES.TYPE_CONTRAT_COACH_CLUB, NATIONALE = LibCONSTANTES.Contrats.Contrats_CONSTANTES.TYPE_CONTRAT_COACH_INTERNATIONAL }

public static class TypeNegociation
{
    /// <summary>
    /// TypeNegociation, PROTECTION_SYSTEME, ETAT_TRADE, IdJoueurFictif and EnumTypeRepartitionMVP
    /// each hold a single local value.
    /// </summary>
    public const byte POSITIF = 0;
}

public static class PROTECTION_SYSTEME
{
    public const int PUBLIC = 0;
}

/// <summary>
/// MANUELLE is 0 and AUTOMATIQUE is 1.
/// </summary>
public enum EnumTutorielTypeFermeture : byte { MANUELLE, AUTOMATIQUE }

public enum EnumTutorielTypeAssociation : byte { AUCUN, COMPOSANT }

/// <summary>
/// Members start at 1, so 0 is not a named event.
/// </summary>
public enum EnumEvenements : byte { ContratSelectionObtenu = 1, ContratPremierDivisionObtenu = 2 }

public enum REFUS_STADE_TRADE { AVANT_DECISION, APRES_DECISION }

public static class ETAT_TRADE
{
    public const byte MODIFICATION = 3;
}

public static class REUNION
{
    /// <summary>
    /// NON_EVALUE is the byte maximum and the enum's only member.
    /// </summary>
    public enum SATISFACTION : byte { NON_EVALUE = 255 }
}

public static class IdJoueurFictif
{
    public const int Erreur = -1;
}

public static class EnumTypeRepartitionMVP
{
    public const byte AUCUN = 0;
}

/// <summary>
/// A single member with an explicit value; the enum's underlying type is int.
/// </summary>
public enum EnumPays { ROYAUME_UNI = 116 }

public enum CompetitionType : byte { INCONNU = 0 }

public enum TypeContratPigisteMedical : byte { Simple }

// Types de contrat d'un joueur (ContratJoueur.TypeContrat).
public static class TypeContrat
{
    /// <summary>
    /// Simple is the classic contract type and PigisteMedical the medical temp type, both from the
    /// contract constants.
    /// </summary>
    public const byte Simple = LibCONSTANTES.Contrats.Contrats_CONSTANTES.CONTRAT_TYPE_CLASSIQUE, PigisteMedical = LibCONSTANTES.Contrats.Contrats_CONSTANTES.CONTRAT_TYPE_PIGISTE_MEDICAL;
}

public static class enumBanqueTransactionCategory
{
    /// <summary>
    /// Despite the class and member names, contrats is the bank's staff dismissal transaction type.
    /// </summary>
    public const byte contrats = Banque_CONSTANTES.TYPE_TRANSAC_LICENCIEMENT_STAFF;
}

public static class TransactionsTypesNames
{
    /// <summary>
    /// PAYMENT_SCOUTS is the scout travel cost transaction type.
    /// </summary>
    public const byte PAYMENT_SCOUTS = Banque_CONSTANTES.TYPE_TRANSAC_FRAIS_DEPLACEMENT_SCOUT;
}

public static class LibENUM
{
    public static class Poste
    {
        /// <summary>
        /// A local literal equal to the byte maximum.
        /// </summary>
        public const byte GardienDeBut = 255;
    }
}

// Critères et opérateurs de la recherche de joueurs (ListeFiltres).
public static class TypeCriteresRechercheJoueur
{
    /// <summary>
    /// AUCUN_FILTRE is a local 0; the other criteria are ListeFiltres filter types.
    /// </summary>
    public const int AUCUN_FILTRE = 0;
    public const int PAYS = Assets.Prefabs.Search.ListeFiltres.TYPE_FILTRE_NATIONALITE;
    public const int LE_SEXE = Assets.Prefabs.Search.ListeFiltres.TYPE_FILTRE_SEXE;
    public const int CURSUS = Assets.Prefabs.Search.ListeFiltres.TYPE_FILTRE_CURSUS_NBA;
    /// <summary>
    /// CHAMPIONNAT maps to the "plays in C1" filter, not to a league filter.
    /// </summary>
    public const int CHAMPIONNAT = Assets.Prefabs.Search.ListeFiltres.TYPE_FILTRE_JOUE_EN_C1;
}

public static class TypeFilters
{
    /// <summary>
    /// The equality operator code from the search constants.
    /// </summary>
    public const int EGAL = LibCONSTANTES.Recherches.Recherches_CONSTANTES.TYPE_OPERATEUR_EGAL;
}

public static class ColumnType
{
    /// <summary>
    /// The column that shows a national team call-up in search results.
    /// </summary>
    public const int DLC_APPELE_EQUIPE_NATIONALE = Assets.Prefabs.Search.ListColumnSearch.TYPE_COLUMN_CALL_NATIONAL_TEAM;
}

public enum EnumCompetition { CoupeDeFrance = 2 }

public static class ETypeCompetition
{
    /// <summary>
    /// COUPE is the club cup competition type and AMICAUX the friendly type.
    /// </summary>
    public const byte COUPE = Competitions_CONSTANTES.TYPE_COMPETITION_CLUB_COUPE, AMICAUX = Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE;
}
