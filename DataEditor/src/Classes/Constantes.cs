using LibCONSTANTES.Competitions.Clubs;
using LibCONSTANTES.Contrats;
using LibCONSTANTES.Equipes;
using LibCONSTANTES.Humains;

namespace DataEditor
{
    // Codes de l'éditeur, pris dans les constantes du jeu
    public static class Constantes
    {
        /// <summary>
        /// These are compile-time constants copied into this assembly. A change in the game
        /// constants takes effect only after rebuilding the editor, and each value must fit in a
        /// byte.
        /// </summary>
        public const byte HUMAIN_MASCULIN = Humains_CONSTANTES.SEXE_MASCULIN;
        public const byte HUMAIN_FEMININ = Humains_CONSTANTES.SEXE_FEMININ;

        public const byte AFFINITE_RAS = Affinites_CONSTANTES.TYPE_AFFINITE_INDETERMINE;
        public const byte AFFINITE_HUMAIN_HUMAIN = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_GENERIQUE;
        public const byte AFFINITE_AMICALE = Affinites_CONSTANTES.TYPE_AFFINITE_AMI_GENERIQUE;
        public const byte AFFINITE_JOUEUR_FRERE = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_FRERE;
        public const byte AFFINITE_JOUEUR_COUSIN = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_COUSIN;
        public const byte AFFINITE_JOUEUR_PERE = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_PERE;
        public const byte AFFINITE_JOUEUR_ONCLE = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_ONCLE;
        public const byte AFFINITE_JOUEUR_FILS = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_FILS;
        public const byte AFFINITE_JOUEUR_NEVEU = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_NEVEU;
        public const byte AFFINITE_JOUEUR_SOEUR = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_SOEUR;
        public const byte AFFINITE_JOUEUR_COUSINE = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_COUSINE;
        public const byte AFFINITE_JOUEUR_MERE = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_MERE;
        public const byte AFFINITE_JOUEUR_TANTE = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_TANTE;
        public const byte AFFINITE_JOUEUR_FILLE = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_FILLE;
        public const byte AFFINITE_JOUEUR_NIECE = Affinites_CONSTANTES.TYPE_AFFINITE_FAMILLE_NIECE;
        public const byte AFFINITE_JOUEUR_AMI_ENFANCE = Affinites_CONSTANTES.TYPE_AFFINITE_AMI_ENFANCE;
        public const byte AFFINITE_JOUEUR_COEQUIPIER_ANCIEN = Affinites_CONSTANTES.TYPE_AFFINITE_AMI_COEQUIPIER;
        public const byte AFFINITE_JOUEUR_COACH_ANCIEN = Affinites_CONSTANTES.TYPE_AFFINITE_COACH;
        public const byte AFFINITE_JOUEUR_JOUEUR_COACHE = Affinites_CONSTANTES.TYPE_AFFINITE_JOUEUR;
    }

    // Relations proposées pour un coach : codes après ceux de Affinites_CONSTANTES
    public enum TypeAffinite_Enum : byte
    {
        /// <summary>
        /// Equipier is 30 and each next member adds one, up to Egoiste = 47. Inserting or
        /// reordering members shifts every later code and changes the meaning of stored values.
        /// </summary>
        Equipier = 30, DeuxEquipes, MemeIdeeHomme, MemeIdeeFemme, Jalouse, Courtise, Confiance, Respecte, Aime,
        Lovey2Joueurs, AquitteCoach, Lovey3Coach, RancunierCoach, Affilié, Temperamenteux, Independant, Leadeur, Egoiste
    }

    public enum Type_Humain_Enum : byte { JOUEUR = Affinites_CONSTANTES.TYPE_PERSONNE_JOUEUR, COACH = Affinites_CONSTANTES.TYPE_PERSONNE_COACH }

    // Colonne accepte de DYN_contrat_coach
    public enum NiveauEmissionContrat : byte { Emis = Contrats_CONSTANTES.TYPE_CONTRAT_EN_COURS, Termine = Contrats_CONSTANTES.TYPE_CONTRAT_ANCIEN }

    public enum TypeContrat : byte { Club = Contrats_CONSTANTES.TYPE_CONTRAT_COACH_CLUB, Selection = Contrats_CONSTANTES.TYPE_CONTRAT_COACH_INTERNATIONAL }

    public enum SpecialNBAExceptionTypeEnum : byte
    {
        AUCUN = NBA_CONSTANTES.EXCEPTION_NULL, LoyaltyException = NBA_CONSTANTES.EXCEPTION_BIRD, EarlyLoyalty = NBA_CONSTANTES.EXCEPTION_EARLY_BIRD,
        NonBirdException = NBA_CONSTANTES.EXCEPTION_NON_BIRD, MidLevelException = NBA_CONSTANTES.EXCEPTION_MID_LEVEL,
        MiniMidLevelException = NBA_CONSTANTES.EXCEPTION_MINI_MID_LEVEL, ExceptionDeMinimum = NBA_CONSTANTES.EXCEPTION_MINIMUM, ExceptionRookie = NBA_CONSTANTES.EXCEPTION_ROOKIE
    }

    public enum TypeContratNBAEnum : byte
    {
        JoueurMinimumExceptionDute = NBA_CONSTANTES.CONTRAT_NORMAL_ANCIEN, JoueurMinimumExceptionNouveauJoueur = NBA_CONSTANTES.CONTRAT_NORMAL_NOUVEAU,
        DesignatedPlayerMaxRule = NBA_CONSTANTES.CONTRAT_ROSE_RULE, DesignatedPlayer = NBA_CONSTANTES.CONTRAT_DESIGNATED_PLAYER_ROOKIE, JoueurRookie = NBA_CONSTANTES.CONTRAT_ROOKIE
    }

    /// <summary>
    /// Only one value is named; any other byte still casts to this type without error.
    /// </summary>
    public enum SexeEnum : byte { Homme = Humains_CONSTANTES.SEXE_MASCULIN }

    public enum CRenvoiRetraite : byte { EncoreEnActivite = Retraites_CONSTANTES.NON_RETRAITE }

    /// <summary>
    /// Faux is 0, so default(BooleenBDD) is Faux.
    /// </summary>
    public enum BooleenBDD : byte { Faux = 0 }

    public enum CContrats : byte { None = Contrats_CONSTANTES.STATUS_AUCUN }

    // Type de recrutement d'une équipe : seuls ces deux types font signer un contrat
    public enum recrut : byte { normal = Recrutements_CONSTANTES.TYPE_RECRUTEMENT_PRO, onlyAdmin = Recrutements_CONSTANTES.TYPE_RECRUTEMENT_NBA }

    /// <summary>
    /// The game's enum value is cast at compile time; it must fit in a byte or this will not build.
    /// </summary>
    public enum StatutJoueurEnum : byte { Espoir = (byte)LibMETIER.Joueurs.Joueur.STATUT_JOUEUR.ESPOIR }
}
