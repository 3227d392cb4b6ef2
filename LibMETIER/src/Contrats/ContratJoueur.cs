/*
 * Holds the columns shared by every player contract row and chooses the concrete contract class
 * for a row. Rows enter through CreerUneInstanceDeContrat, which switches on type_contrat and
 * hands the reader to a subclass. That subclass's constructor chains down to the protected reader
 * constructor here, which converts each column into its property. A second protected constructor
 * copies an existing contract onto another team from a new start date, and a third builds one from
 * plain values. The constants and enums name values from Contrats_CONSTANTES and the NBA
 * constants.
 */
using System;
using System.Data.SQLite;
using LibCONSTANTES.Contrats;
using LibMETIER.Contrats.ContratsNBA;
using NBA = LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES;

namespace LibMETIER.Contrats
{
    // Contrat d'un joueur (ligne de DYN_contrat). Les sous-classes sont ContratJoueurSimple (et ses dérivés espoir et pigiste médical) et la famille ContratJoueurNBA.
    public abstract class ContratJoueur : Contrat
    {
        /// <summary>
        /// Byte constants rather than enum members, so they can serve directly as case labels, as
        /// CONTRAT_PIGISTE_MEDICAL does in the factory switch.
        /// </summary>
        public const byte CONTRAT_NORMAL = Contrats_CONSTANTES.CONTRAT_TYPE_CLASSIQUE;
        public const byte CONTRAT_TRANSFERT = Contrats_CONSTANTES.CONTRAT_TYPE_PRET;
        public const byte CONTRAT_PIGISTE_MEDICAL = Contrats_CONSTANTES.CONTRAT_TYPE_PIGISTE_MEDICAL;
        public const byte EXCEPTION_NULL = NBA.EXCEPTION_NULL;

        /// <summary>
        /// ROOKIE reuses the NBA rookie-scale contract type, so the same byte is both a value of
        /// eContratsType and a type_contrat case in the factory.
        /// </summary>
        public enum eContratsType : byte
        {
            PIGISTE_MEDICAL = Contrats_CONSTANTES.CONTRAT_TYPE_PIGISTE_MEDICAL,
            ROOKIE = (byte)NBA.TYPES_CONTRATS.ROOKIE_SCALE
        }
        public enum TypeStatutContrat : byte
        {
            PRO = Contrats_CONSTANTES.CONTRAT_TYPE_CLASSIQUE,
            NON_PRO = Contrats_CONSTANTES.CONTRAT_TYPE_PRET,
            ESPOIRS = Contrats_CONSTANTES.CONTRAT_TYPE_JEUNE
        }
        public enum TypeSalaire : byte { AUCUN = Contrats_CONSTANTES.STATUS_AUCUN }
        public enum TypePrime : byte { AUCUNE = Contrats_CONSTANTES.RESPONSABILITE_AUCUNE }
        public enum TypeClause : byte { AUCUNE = Contrats_CONSTANTES.TYPE_OFFRE_CONTRAT, ESPOIRS = Contrats_CONSTANTES.TYPE_OFFRE_CONTRAT }
        public enum EnumReponse : byte { Accepted = Contrats_CONSTANTES.TYPE_OFFRE_CONTRAT }
        public enum EnumTypeContrat : byte
        {
            ContratSimple = Contrats_CONSTANTES.CONTRAT_TYPE_CLASSIQUE,
            ContratNBAAncienJoueur = (byte)NBA.TYPES_CONTRATS.ANCIEN_JOUEUR,
            ContratNBAroseRule = (byte)NBA.TYPES_CONTRATS.ROSE_RULE,
            DesignatedPlayer = (byte)NBA.TYPES_CONTRATS.SUPERSTAR
        }
        /// <summary>
        /// Aucun and Exceptionnel reuse the NBA exception codes; Exceptionnel is the same value
        /// EXCEPTION_NULL exposes, so TypeException can be compared with either name.
        /// </summary>
        public enum EnumTypeException : byte { Aucun = NBA.NON_EXCEPTION_EUROPEEN, Exceptionnel = NBA.EXCEPTION_NULL }
        public enum EnumStatut : byte { Titulaire = Contrats_CONSTANTES.STATUS_TITULAIRE, Long_intermittent = Contrats_CONSTANTES.STATUS_DERNIERE_ROTATION }
        public enum EnumStatutJ : byte
        {
            Joueur_protege = Contrats_CONSTANTES.STATUS_STAR,
            Spectre_offensif = Contrats_CONSTANTES.STATUS_6_HOMME,
            Defensif = Contrats_CONSTANTES.STATUS_REMPLACANT
        }
        public enum EnumResponsabilite : byte
        {
            Leader = Contrats_CONSTANTES.RESPONSABILITE_LEADER_OFFENSIF,
            Numero_9 = Contrats_CONSTANTES.RESPONSABILITE_LEADER_OFFENSIF,
            Numero_18 = Contrats_CONSTANTES.RESPONSABILITE_IMPLICATION_HOMOGENE,
            Remplacant = Contrats_CONSTANTES.RESPONSABILITE_AUCUNE
        }
        public enum EnumPromesse : byte
        {
            PromesseSimple = Contrats_CONSTANTES.PROMESSE_TPS_JEU_AUCUNE,
            Bon_de_developpement = Contrats_CONSTANTES.PROMESSE_TPS_JEU_10,
            Contribution_limitee = Contrats_CONSTANTES.PROMESSE_TPS_JEU_15,
            Role_d_importance = Contrats_CONSTANTES.PROMESSE_TPS_JEU_20,
            Equipe_reguliere = Contrats_CONSTANTES.PROMESSE_TPS_JEU_25,
            PromesseComplexe = Contrats_CONSTANTES.PROMESSE_TPS_JEU_30
        }

        /// <summary>
        /// Protected backing field of TypeException, so subclasses and the copy constructor can set
        /// it without going through the property; the reader constructor fills it from the
        /// exceptionNBA column.
        /// </summary>
        protected byte typeException;

        public int Id_joueur { get; set; }
        public int IdBesoinAssocie { get; set; }
        public byte Statut { get; set; }
        public byte Responsabilite { get; set; }
        public byte Promesse { get; set; }
        public byte TypeNegociation { get; set; }
        public int Victoire_championnat { get; set; }
        public float Augmentation_annuelle { get; set; }
        public bool Liberation_relegation { get; set; }
        public byte TypeException { get { return typeException; } set { typeException = value; } }

        protected ContratJoueur()
        {
        }

        /// <summary>
        /// Runs through each subclass's reader constructor after Contrat has read its own columns.
        /// Every value goes through Convert, so a stored number outside the byte range makes
        /// Convert.ToByte throw OverflowException. liberation_relegation becomes true for any
        /// nonzero number.
        /// </summary>
        protected ContratJoueur(SQLiteDataReader r) : base(r)
        {
            Id_joueur = Convert.ToInt32(r["id_joueur"]);
            IdBesoinAssocie = Convert.ToInt32(r["id_besoin_associe"]);
            Statut = Convert.ToByte(r["statut"]);
            Responsabilite = Convert.ToByte(r["responsabilite"]);
            Promesse = Convert.ToByte(r["promesse"]);
            TypeNegociation = Convert.ToByte(r["type_negociation"]);
            Victoire_championnat = Convert.ToInt32(r["victoire_championnat"]);
            Augmentation_annuelle = Convert.ToSingle(r["augmentation_annuelle"]);
            Liberation_relegation = Convert.ToBoolean(r["liberation_relegation"]);
            typeException = Convert.ToByte(r["exceptionNBA"]);
        }

        // Copie pour une nouvelle équipe à partir de date_debut ; la copie n'est pas encore en base (Id 0)
        protected ContratJoueur(ContratJoueur cj, int id_equipe, DateTime date_debut)
            : base(id_equipe, date_debut, cj.DateFinContrat, cj.Salaire, cj.Accepte, cj.DateEmissionContrat, cj.Prime)
        {
            // The base constructor takes no contract type, so the type and exception bytes are
            // copied straight into the fields. The end date, salary, acceptance, emission date and
            // bonus pass through base(); only the team and the start date change.
            typeContrat = cj.typeContrat;
            typeException = cj.typeException;
            Id_joueur = cj.Id_joueur;
            IdBesoinAssocie = cj.IdBesoinAssocie;
            Statut = cj.Statut;
            Responsabilite = cj.Responsabilite;
            Promesse = cj.Promesse;
            TypeNegociation = cj.TypeNegociation;
            Victoire_championnat = cj.Victoire_championnat;
            Augmentation_annuelle = cj.Augmentation_annuelle;
            Liberation_relegation = cj.Liberation_relegation;
        }

        /// <summary>
        /// typeContrat is set after base() from the argument, so the caller picks the
        /// subclass-specific type. TypeNegociation and Liberation_relegation are not parameters and
        /// keep their defaults, 0 and false, until set through their properties.
        /// </summary>
        protected ContratJoueur(int id_joueur, int id_equipe, int id_besoin_associe, DateTime debut, DateTime fin, DateTime emission, int salaire, byte statut, byte responsabilite,
            byte promesse, byte accepte, int victoire_championnat, int prime, float augmentation_annuelle, byte typeException, byte typeContrat)
            : base(id_equipe, debut, fin, salaire, accepte, emission, prime)
        {
            Id_joueur = id_joueur;
            IdBesoinAssocie = id_besoin_associe;
            Statut = statut;
            Responsabilite = responsabilite;
            Promesse = promesse;
            Victoire_championnat = victoire_championnat;
            Augmentation_annuelle = augmentation_annuelle;
            this.typeException = typeException;
            this.typeContrat = typeContrat;
        }

        // Construit la sous-classe qui correspond au type_contrat de la ligne lue
        public static ContratJoueur CreerUneInstanceDeContrat(SQLiteDataReader r)
        {
            // C# rejects duplicate case labels, so the six NBA contract types,
            // CONTRAT_PIGISTE_MEDICAL and CONTRAT_TYPE_JEUNE must all be distinct bytes for this
            // to compile. Any byte not listed, including an unknown one, falls to
            // ContratJoueurSimple.
            switch (Convert.ToByte(r["type_contrat"]))
            {
                case (byte)NBA.TYPES_CONTRATS.SUPERSTAR:
                    return new Contrat_Designated_Player(r);
                case (byte)NBA.TYPES_CONTRATS.ANCIEN_JOUEUR:
                    return new Contrat_Normal_AncienJoueur(r);
                case (byte)NBA.TYPES_CONTRATS.NOUVEAU_JOUEUR:
                    return new Contrat_Normal_NouveauJoueur(r);
                case (byte)NBA.TYPES_CONTRATS.ROOKIE_SCALE:
                    return new Contrat_Rookie_scale(r);
                case (byte)NBA.TYPES_CONTRATS.ROSE_RULE:
                    return new Contrat_RoseRule(r);
                case (byte)NBA.TYPES_CONTRATS.SUPERSTAR_NBA:
                    return new Contrat_Superstar(r);
                case CONTRAT_PIGISTE_MEDICAL:
                    return new ContratJoueurPigisteMedical(r);
                case Contrats_CONSTANTES.CONTRAT_TYPE_JEUNE:
                    return new ContratJoueurEspoir(r);
                default:
                    return new ContratJoueurSimple(r);
            }
        }
    }
}
