/*
 * Defines the NBA contract hierarchy: an abstract ContratJoueurNBA that adds the Description and
 * Conseil display texts to ContratJoueur, and six concrete contract kinds, each tied to one
 * TYPES_CONTRATS value. Each concrete kind can be built four ways: empty, copied from another
 * contract for a new team and start date, read from an SQLiteDataReader row, or from explicit
 * field values. Most of these paths load Description and Conseil from localized resources keyed
 * per kind. Two static factories pick the kind by contract type: RetournerUneInstanceDeContrat
 * builds from raw fields, and CopierLAncienContrat clones an existing contract. The default
 * constructors, and most copy and reader constructors, assign typeContrat after the base
 * constructor has run, so the class rather than the source data decides the stored type.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Contrats.ContratsNBA
{

    /// <summary>
    /// Classe NBA définissant un ContratJoueur Générique.
    /// Cette classe est abstraite et doit etre hérité en fonction du type de contrat joueur
    /// </summary>

    public abstract class ContratJoueurNBA : ContratJoueur
    {

        /// <summary>
        /// Localized on-screen text, filled by the subclass constructors from resources. The
        /// ContratJoueurNBA constructors never set it, so it stays null until a subclass or caller
        /// assigns it.
        /// </summary>
        private string description;
        /// <summary>
        /// Same lifecycle as description: loaded by subclass constructors from a second resource
        /// key per kind, otherwise null.
        /// </summary>
        private string conseil;


        /// <summary>
        ///  Affichage à l'écran
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        ///  Affichage à l'écran
        /// </summary>
        public string Conseil
        {
            get { return conseil; }
            set { conseil = value; }
        }
        /// <summary>
        /// Reached implicitly by the subclass default constructors, which then assign the type and
        /// the texts themselves.
        /// </summary>
        public ContratJoueurNBA()
        {

        }
        /// <summary>
        /// Copy path: the source contract, new team id and start date go to ContratJoueur, which
        /// decides what is copied. Subclasses call this, then set their display texts and, except
        /// Contrat_Rookie_scale, their typeContrat.
        /// </summary>
        public ContratJoueurNBA(ContratJoueur cj, int id_equipe, DateTime date_debut) : base(cj, id_equipe, date_debut)
        {
        }
        ///<summary> Charge un contrat depuis la BDD valide </summary>
        public ContratJoueurNBA(SQLiteDataReader r) : base(r)
        {

        }
        ///<summary>  Créer un contrat en passant par le pré-remplissage donné par la base </summary>
        public ContratJoueurNBA(int id_joueur, int id_equipe, int id_besoin_associe, DateTime debut, DateTime fin, DateTime emission, int salaire, byte statut, byte responsabilite,
            byte promesse, byte accepte, int victoire_championnat, int prime, float augmentation_annuelle, byte typeException, byte typeContrat)
            : base(id_joueur, id_equipe, id_besoin_associe, debut, fin, emission, salaire, statut, responsabilite, promesse, accepte, victoire_championnat, prime, augmentation_annuelle, typeException, typeContrat)
        {

        }

        /// <summary>
        /// Builds the concrete contract matching type_contrat from raw field values. Not every kind
        /// takes every argument: the Rose and Superstar constructors take no statut, resp, promesse
        /// or prime, and the Rose, designated-player and rookie constructors take no
        /// type_exception. For all kinds, augmentation is narrowed from double to float.
        /// </summary>
        public static ContratJoueurNBA RetournerUneInstanceDeContrat(int Idj, int id_equipe, int id_besoin_associe, DateTime debut, DateTime fin, DateTime emission, int salaire, byte statut, byte resp,
            byte promesse, byte accepte, double augmentation, byte type_contrat, byte type_exception, int prime, int victoire_championnat)
        {
            // Stays null when type_contrat matches none of the cases, because the switch has no
            // default. Callers then receive null, whereas CopierLAncienContrat falls back to a
            // new-player contract.
            ContratJoueurNBA contrat = null;

            // Each case casts its TYPES_CONTRATS constant to byte so that it can be compared with
            // the byte parameter.
            switch (type_contrat)
            {
                // SUPERSTAR maps to Contrat_Designated_Player. SUPERSTAR_NBA, further down, maps
                // to Contrat_Superstar; the two are separate kinds with different resource texts.
                case (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.SUPERSTAR:
                    contrat = new Contrat_Designated_Player(Idj, id_equipe, id_besoin_associe, debut,
                                      fin, emission, salaire, statut, resp, promesse, accepte, prime, victoire_championnat, (float)augmentation);
                    break;

                case (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ANCIEN_JOUEUR:
                    contrat = new Contrat_Normal_AncienJoueur(Idj, id_equipe, id_besoin_associe, debut, fin, emission, salaire, statut, resp,
                                      promesse, accepte, prime, victoire_championnat, (float)augmentation, type_exception);
                    break;

                case (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.NOUVEAU_JOUEUR:
                    contrat = new Contrat_Normal_NouveauJoueur(Idj, id_equipe, id_besoin_associe, debut, fin, emission, salaire, statut, resp,
                                    promesse, accepte, prime, victoire_championnat, (float)augmentation, type_exception);
                    break;

                case (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ROOKIE_SCALE:
                    // Arguments follow the rookie constructor's own order: salaire comes before
                    // statut, and emission comes after accepte instead of after fin.
                    contrat = new Contrat_Rookie_scale(Idj, id_equipe, id_besoin_associe, debut,
                                    fin, salaire, statut, resp, promesse, accepte, emission, prime, victoire_championnat, (float)augmentation);
                    break;

                case (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ROSE_RULE:
                    // Apart from ids and dates, only salaire, accepte, victoire_championnat and
                    // augmentation reach the Rose constructor. That constructor supplies fixed
                    // values for the other base fields.
                    contrat = new Contrat_RoseRule(Idj, id_equipe, id_besoin_associe, debut, 
                        fin, emission, salaire, accepte, victoire_championnat, (float)augmentation);
                    break;
                    
                case (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.SUPERSTAR_NBA:
                    contrat = new Contrat_Superstar(Idj, id_equipe, id_besoin_associe, debut, fin, salaire, accepte, emission, victoire_championnat, (float)augmentation, type_exception);
                    break;
            }
            return contrat;
        }

        /// <summary>
        /// Clones an existing contract for a new team and start date, choosing the subclass from
        /// the source's TypeContrat. For example, a source with TypeContrat ROSE_RULE yields a
        /// Contrat_RoseRule whose texts come from the NBA_CONTRAT_ROSE keys. A null
        /// contrat_a_copier throws a NullReferenceException when TypeContrat is read.
        /// </summary>
        public static ContratJoueurNBA CopierLAncienContrat(ContratJoueur contrat_a_copier, int id_equipe, DateTime date_debut)
        {
            ContratJoueurNBA cj = null;
            // Routes on the stored type value, not on the runtime class of the source. A contract
            // whose TypeContrat has been changed is therefore copied as the new kind.
            switch (contrat_a_copier.TypeContrat)
            {
                case (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.SUPERSTAR:
                    cj = new Contrat_Designated_Player(contrat_a_copier, id_equipe, date_debut);
                    break;

                case (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ANCIEN_JOUEUR:
                    cj = new Contrat_Normal_AncienJoueur(contrat_a_copier, id_equipe, date_debut);
                    break;

                case (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.NOUVEAU_JOUEUR:
                    cj = new Contrat_Normal_NouveauJoueur(contrat_a_copier, id_equipe, date_debut);
                    break;

                case (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ROOKIE_SCALE:
                    cj = new Contrat_Rookie_scale(contrat_a_copier, id_equipe, date_debut);
                    break;

                case (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ROSE_RULE:
                    cj = new Contrat_RoseRule(contrat_a_copier, id_equipe, date_debut);
                    break;

                case (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.SUPERSTAR_NBA:
                    cj = new Contrat_Superstar(contrat_a_copier, id_equipe, date_debut);
                    break;

                // Any type outside the six cases falls back to a new-player normal contract, and
                // its copy constructor then writes NOUVEAU_JOUEUR into typeContrat. So a source
                // with an unlisted type comes back typed NOUVEAU_JOUEUR, not with its original
                // value.
                default:
                    cj = new Contrat_Normal_NouveauJoueur(contrat_a_copier, id_equipe, date_debut);
                    break;
            }
            return cj;
        }
    }



    /// <summary>
    /// Contract kind stored as SUPERSTAR. All four constructors load the NBA_CONTRAT_DESIGNED
    /// texts.
    /// </summary>
    public class Contrat_Designated_Player : ContratJoueurNBA
    {
        public Contrat_Designated_Player()
        {
            typeContrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.SUPERSTAR;
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_DESIGNED_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_DESIGNED_2");
        }

        public Contrat_Designated_Player(ContratJoueur cj, int id_equipe, DateTime date_debut)
            : base(cj, id_equipe, date_debut)
        {
            typeContrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.SUPERSTAR;
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_DESIGNED_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_DESIGNED_2");
        }
        public Contrat_Designated_Player(SQLiteDataReader r) : base(r)
        {
            typeContrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.SUPERSTAR;
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_DESIGNED_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_DESIGNED_2");
        }
        /// <summary>
        /// Whatever statut, responsabilite, promesse and prime are passed, the base receives 0, 1
        /// and 5 for the first three and 0 for prime, plus NO_EXCEPTION and SUPERSTAR. Only the
        /// ids, dates, salaire, accepte, victoire_championnat and augmentation_annuelle pass
        /// through.
        /// </summary>
        public Contrat_Designated_Player(int id_joueur, int id_equipe, int id_besoin_associe, DateTime debut, DateTime fin, DateTime emission, int salaire, byte statut, byte responsabilite,
            byte promesse, byte accepte, int prime, int victoire_championnat, float augmentation_annuelle)
            : base(id_joueur, id_equipe, id_besoin_associe, debut, fin, emission, salaire, 0, 1, 5, accepte, victoire_championnat, 0, augmentation_annuelle, (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_EXCEPTIONS.NO_EXCEPTION, (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.SUPERSTAR)
        {
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_DESIGNED_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_DESIGNED_2");
        }
    }

    /// <summary>
    /// Hérite de ContratJoueur pour un contrat de joueur normal
    /// Sa mise en place est tres simple
    /// </summary>
    public class Contrat_Normal_NouveauJoueur : ContratJoueurNBA
    {
        /// <summary>
        /// Sets the exception type to MID_LEVEL through the TypeException property rather than the
        /// field. Unlike the default constructors of the other kinds, it does not load Description
        /// or Conseil, so both stay null here.
        /// </summary>
        public Contrat_Normal_NouveauJoueur()
        {
            TypeException = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_EXCEPTIONS.MID_LEVEL;
            typeContrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.NOUVEAU_JOUEUR;
        }

        ///<summary> Charge un contrat depuis la BDD valide </summary>
        public Contrat_Normal_NouveauJoueur(SQLiteDataReader r)
            : base(r)
        {
            typeContrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.NOUVEAU_JOUEUR;
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_NORMAL_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_NORMAL_2");
        }

        public Contrat_Normal_NouveauJoueur(ContratJoueur cj, int id_equipe, DateTime date_debut)
            : base(cj, id_equipe, date_debut)
        {
            typeContrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.NOUVEAU_JOUEUR;
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_NORMAL_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_NORMAL_2");
        }

        /// <summary>
        /// typeException defaults to MID_LEVEL when omitted, while Contrat_Normal_AncienJoueur
        /// defaults to 0. RetournerUneInstanceDeContrat always passes it explicitly, so these
        /// defaults matter only to direct callers.
        /// </summary>
        public Contrat_Normal_NouveauJoueur(int id_joueur, int id_equipe, int id_besoin_associe, DateTime debut, DateTime fin, DateTime emission, int salaire, byte statut, byte responsabilite,
            byte promesse, byte accepte, int prime, int victoire_championnat, float augmentation_annuelle, byte typeException = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_EXCEPTIONS.MID_LEVEL)
            : base(id_joueur, id_equipe, id_besoin_associe, debut, fin, emission, salaire, statut, responsabilite, promesse, accepte, victoire_championnat, prime, augmentation_annuelle, typeException, (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.NOUVEAU_JOUEUR)
        {
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_NORMAL_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_NORMAL_2");
        }
    }

    /// <summary>
    /// Uses the same NBA_CONTRAT_NORMAL texts as Contrat_Normal_NouveauJoueur. The stored
    /// ANCIEN_JOUEUR type and the default exception value are what set the two apart.
    /// </summary>
    public class Contrat_Normal_AncienJoueur : ContratJoueurNBA {

        public Contrat_Normal_AncienJoueur()
        {
            typeContrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ANCIEN_JOUEUR;
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_NORMAL_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_NORMAL_2");
        }

        public Contrat_Normal_AncienJoueur(ContratJoueur cj, int id_equipe, DateTime date_debut)
            : base(cj, id_equipe, date_debut)
        {
            typeContrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ANCIEN_JOUEUR;
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_NORMAL_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_NORMAL_2");
        }

        public Contrat_Normal_AncienJoueur(SQLiteDataReader r) : base(r)
        {
            typeContrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ANCIEN_JOUEUR;
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_NORMAL_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_NORMAL_2");
        }
        
        /// <summary>
        /// When typeException is omitted, 0 is forwarded to the base as the exception type.
        /// </summary>
        public Contrat_Normal_AncienJoueur(int id_joueur, int id_equipe, int id_besoin_associe, DateTime debut, DateTime fin, DateTime emission, int salaire, byte statut, byte responsabilite,
            byte promesse, byte accepte, int prime, int victoire_championnat, float augmentation_annuelle, byte typeException = 0)
            : base(id_joueur, id_equipe, id_besoin_associe, debut, fin, emission, salaire, statut, responsabilite, promesse, accepte, victoire_championnat, prime, augmentation_annuelle, typeException, (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ANCIEN_JOUEUR)
        {
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_NORMAL_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_NORMAL_2");
        }
    }

    /// <summary>
    /// Contract kind stored as ROSE_RULE, with the NBA_CONTRAT_ROSE texts on every construction
    /// path.
    /// </summary>
    public class Contrat_RoseRule : ContratJoueurNBA
    {
        public Contrat_RoseRule()
        {
            typeContrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ROSE_RULE;
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_ROSE_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_ROSE_2");
        }

        public Contrat_RoseRule(ContratJoueur cj, int id_equipe, DateTime date_debut)
            : base(cj, id_equipe, date_debut)
        {
            typeContrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ROSE_RULE;
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_ROSE_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_ROSE_2");
        }

        /// <summary>Charge un contrat depuis la BDD valide </summary>
        public Contrat_RoseRule(SQLiteDataReader r) : base(r)
        {
            typeContrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ROSE_RULE;
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_ROSE_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_ROSE_2");
        }

        /// <summary>
        /// Takes no statut, responsabilite, promesse, prime or exception type. The base gets 0, 1,
        /// 5, prime 0 and NO_EXCEPTION, the same fixed values the designated-player full
        /// constructor uses.
        /// </summary>
        public Contrat_RoseRule(int id_joueur, int id_equipe, int id_besoin_associe, DateTime debut, DateTime fin, DateTime emission, int salaire,
                                byte accepte, int victoire_championnat, float augmentation_annuelle)
            : base(id_joueur, id_equipe, id_besoin_associe, debut, fin, emission, salaire, 0, 1, 5, accepte, victoire_championnat, 0, augmentation_annuelle, (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_EXCEPTIONS.NO_EXCEPTION, (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ROSE_RULE)
        {
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_ROSE_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_ROSE_2");
        }
    }

    /// <summary>
    /// Contract kind stored as SUPERSTAR_NBA. Unlike the Rose and designated-player contracts, its
    /// full constructor forwards the caller's typeException instead of forcing NO_EXCEPTION.
    /// </summary>
    public class Contrat_Superstar : ContratJoueurNBA
    {
        public Contrat_Superstar()
        {
            typeContrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.SUPERSTAR_NBA;
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_SUPERSTAR_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_SUPERSTAR_2");
        }

        public Contrat_Superstar(SQLiteDataReader r)
            : base(r)
        {
            typeContrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.SUPERSTAR_NBA;
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_SUPERSTAR_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_SUPERSTAR_2");
        }

        public Contrat_Superstar(ContratJoueur cj, int id_equipe, DateTime date_debut)
            : base(cj, id_equipe, date_debut)
        {
            typeContrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.SUPERSTAR_NBA;
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_SUPERSTAR_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_SUPERSTAR_2");
        }
        /// <summary>
        /// statut, responsabilite and promesse are fixed at 0, 1 and 5. The parameter order of this
        /// constructor differs from the designated and Rose contracts.
        /// </summary>
        public Contrat_Superstar(int id_joueur, int id_equipe, int id_besoin_associe, DateTime debut, DateTime fin,
                                        int salaire, byte accepte, DateTime emission,
                                        int victoire_championnat, float augmentation_annuelle, byte typeException)
            : base(id_joueur, id_equipe, id_besoin_associe, debut, fin, emission, salaire, 0, 1, 5, accepte, victoire_championnat, 0, augmentation_annuelle, typeException, (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.SUPERSTAR_NBA)
        {
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_SUPERSTAR_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_SUPERSTAR_2");
        }
    }

    // Type spécifique de contrat pour la NBA
    public class Contrat_Rookie_scale : ContratJoueurNBA
    {
        #region propriété spécifique non sauvegardées
        /// <summary>
        /// No constructor here assigns it and none passes it to the base, so it reads 0.0 until a
        /// caller sets it. It plays no part in loading from or copying to the database row.
        /// </summary>
        private double modulationSalaire;
        /// <summary>
        /// facteur de conversion entre le salaire en dollars NBA et le salairie en €
        /// </summary>
        public double ModulationSalaire
        {
            get { return modulationSalaire; }
            set { modulationSalaire = value; }
        }
        #endregion
    
        /// <summary>
        /// Default rookie values: Promesse 0, Responsabilite 6, Statut 7, the literal 28 as
        /// exception type, and prime, championship bonus and annual raise all 0. The fields are set
        /// one by one after the implicit base constructor.
        /// </summary>
        public Contrat_Rookie_scale()
        {
            Promesse = 0;
            Responsabilite = 6;
            Statut = 7;
            typeException = 28;
            typeContrat = (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ROOKIE_SCALE;
            Prime = 0;
            Victoire_championnat = 0;
            Augmentation_annuelle = 0;
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_ROOKIE_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_ROOKIE_2");
        }

        /// <summary>
        /// Unlike the sibling kinds, this constructor does not assign typeContrat. It keeps
        /// whatever value it holds after the base copy constructor.
        /// </summary>
        public Contrat_Rookie_scale(ContratJoueur cj, int id_equipe, DateTime date_debut)
            : base(cj, id_equipe, date_debut)
        {
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_ROOKIE_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_ROOKIE_2");
        }

        /// <summary>
        /// As with the copy constructor, typeContrat is not reassigned. The value the base reads
        /// from the row is kept.
        /// </summary>
        public Contrat_Rookie_scale(SQLiteDataReader r) : base(r)
        {
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_ROOKIE_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_ROOKIE_2");
        }

        /// <summary>
        /// Salaire comes before statut and emission after accepte, an order that differs from the
        /// base constructor. The exception type is always the literal 28 and the contract type
        /// ROOKIE_SCALE, whatever the caller intended.
        /// </summary>
        public Contrat_Rookie_scale(int id_joueur, int id_equipe, int id_besoin_associe, DateTime debut, DateTime fin, int salaire,
                                        byte statut, byte responsabilite, byte promesse, byte accepte, DateTime emission,
                                        int prime, int victoire_championnat, float augmentation_annuelle)
            : base(id_joueur, id_equipe, id_besoin_associe, debut, fin, emission, salaire, statut, responsabilite,
                        promesse, accepte, victoire_championnat, prime, augmentation_annuelle, 28, (byte)LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.TYPES_CONTRATS.ROOKIE_SCALE)
        {
            Description = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_ROOKIE_1");
            Conseil = LibLOCA.Localisation.GetStringFromResources("NBA_CONTRAT_ROOKIE_2");
        }
    }
}
