/*
 * Mirrors database column codes as enums and constants for the DAO queries. Members that take
 * their value from LibCONSTANTES or from a LibMETIER enum stay equal to the business code. The
 * literal ones must match the stored data themselves.
 */
using LibCONSTANTES.Competitions;
using LibMETIER.Contrats;
using LibMETIER.Geographie;
using LibMETIER.Humains.Affinites;

namespace LibDAO
{
    // Codes stored in the database columns that the DAO queries filter on.
    public static class CONSTANTES_TABLES_BDD
    {
        public enum archives : byte { PAS_ARCHIVE = 0 }
    }

    public enum EnumCompetition { NBA_REGULAR_SEASON = Competitions_CONSTANTES.ID_NBA }

    // DYN_contrat.accepte
    public enum EnumContrat : byte { AccepteSignature = (byte)ContratJoueur.eContratsAccepte.DEJA_SIGNE }
    public enum TypeReponse : byte { Attente = 0 }

    /// <summary>
    /// Members take 0 to 3 in declaration order, so reordering them changes the codes they compare
    /// with.
    /// </summary>
    public enum EnumExcepTransfert : byte { License_Pro_A, License_Pro_B, License_NBA, License_Amateur }

    // DYN_joueur.statut: 0 pro, 1 espoir
    public enum EnumJoueurStatus : byte { Pro = 0 }
    public static class JoueurBDD
    {
        public enum STATUT : byte { JOUEUR_LIGUE = 0 }
    }

    // DYN_besoin_equipe.phase (4: besoin à analyser)
    public static class EnumPhaseBesoinJoueurEquipe
    {
        public const byte AttenteJoueur = 0, PropositionProposee = 1, DoitRepondreOffre = 2;
    }

    // DYN_joueur.disponibilite_transfert (0 inconnue)
    public enum EnumTransferAvailability : byte { Trade = 1, NotAvailable = 2 }

    public enum NationaliteEquipeTrade : byte { Unknown = 0 }
    public enum TradeEtat : byte { none = 0 }

    /// <summary>
    /// 7 follows DateTime.Month numbering, where January is 1.
    /// </summary>
    public enum Mois { JUILLET = 7 }

    // Same codes as RecompensesJoueur_SVC's switches on RecompenseIndividuelle.Periodicite.
    public enum Periodicite : byte { JOURNALIER = 0, HEBDOMADAIRE = 1, MENSUELLE = 2, ANNUELLE = 3, PHASES_FINALES = 4 }

    public enum TypeCohesion : byte { Indeterminee = 0 }

    public static class TypeHumainEnum
    {
        /// <summary>
        /// Byte copies of the LangueDeLHumain.Type members, usable wherever a constant is required.
        /// </summary>
        public const byte JOUEUR = (byte)LangueDeLHumain.Type.Joueur, COACH = (byte)LangueDeLHumain.Type.Coach;
    }

    /// <summary>
    /// Byte copies of Affinite.TypePersonne members, so a stored byte casts to the matching value.
    /// </summary>
    public enum TypePersonnes : byte { Joueur = (byte)Affinite.TypePersonne.Joueur, Coach = (byte)Affinite.TypePersonne.Coach }

    // STA_images_ressources.type_ressource: 0 motif, 1 forme, 2 symbole, 3 contour
    public enum TypeRessourceGenerationImage { MotifType = 0, Outline = 3 }
}
