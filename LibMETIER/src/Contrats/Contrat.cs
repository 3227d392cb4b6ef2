/*
 * Holds the state shared by player and coach contracts and converts between the database's
 * separate day, month and year columns and DateTime. The date properties read and write those byte
 * and short fields, so the fields are the only stored dates, and a year of 0 reads back as
 * DateTime.MinValue. Annual salary, duration in months and remaining seasons are recomputed from
 * the fields on every read. Subclasses build an instance from a SQLite row, from explicit values,
 * or empty.
 */
using System;
using System.Data.SQLite;
using LibCONSTANTES.Contrats;
using NBA = LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES;

namespace LibMETIER.Contrats
{
    // Commun aux contrats joueurs et coachs : équipe, salaire mensuel, état (Accepte) et dates stockées en jour/mois/année comme dans la base.
    public abstract class Contrat
    {
        public const byte ACCEPTATION = Contrats_CONSTANTES.TYPE_OFFRE_CONTRAT;
        public const byte CONTRAT_NORMAL_ANCIEN_JOUEUR = (byte)NBA.TYPES_CONTRATS.ANCIEN_JOUEUR;
        public const byte CONTRAT_NORMAL_NOUVEAU_JOUEUR = (byte)NBA.TYPES_CONTRATS.NOUVEAU_JOUEUR;
        public const byte CONTRAT_SUPERSTAR = (byte)NBA.TYPES_CONTRATS.SUPERSTAR_NBA;
        public const byte CONTRAT_DESIGNATED_PLAYER = (byte)NBA.TYPES_CONTRATS.SUPERSTAR;
        public const byte CONTRAT_ROSERULE = (byte)NBA.TYPES_CONTRATS.ROSE_RULE;

        // Codes de statut dans l'ordre des libellés COMBO_STAR, COMBO_TITULAIRE, COMBO_TITU, COMBO_6, COMBO_REMP, COMBO_ROT.
        public const byte STATUT_STAR = Contrats_CONSTANTES.STATUS_STAR;
        public const byte STATUT_TITULAIRE = Contrats_CONSTANTES.STATUS_TITULAIRE_INDISCUTABLE;
        public const byte STATUT_TITULAIRE_CONFIRME = Contrats_CONSTANTES.STATUS_TITULAIRE;
        public const byte STATUT_SIXIEME = Contrats_CONSTANTES.STATUS_6_HOMME;
        public const byte STATUT_REMPLACANT = Contrats_CONSTANTES.STATUS_REMPLACANT;
        public const byte STATUT_ROTATION = Contrats_CONSTANTES.STATUS_DERNIERE_ROTATION;

        /// <summary>
        /// Its only member has the same value as eContratsAccepte.DEJA_SIGNE, and ACCEPTATION
        /// equals A_SIGNER; LibDAO's EnumContrat.AccepteSignature takes the DEJA_SIGNE value.
        /// </summary>
        public enum ACCEPTE : byte { ACCEPTE_PAR_DEUX_PARTIES = Contrats_CONSTANTES.TYPE_CONTRAT_ACCEPTE }
        // Valeurs de la colonne accepte (joueurs et coachs)
        public enum eContratsAccepte : byte
        {
            SIGNE = Contrats_CONSTANTES.TYPE_CONTRAT_EN_COURS,
            DEJA_SIGNE = Contrats_CONSTANTES.TYPE_CONTRAT_ACCEPTE,
            A_SIGNER = Contrats_CONSTANTES.TYPE_OFFRE_CONTRAT,
            EN_COURS_DE_TRAITEMENT = Contrats_CONSTANTES.TYPE_OFFRE_CONTRAT_TRANSFERT,
            ARCHIVE = Contrats_CONSTANTES.TYPE_CONTRAT_ANCIEN,
            REFUSE = Contrats_CONSTANTES.TYPE_CONTRAT_REFUSE
        }

        /// <summary>
        /// Backing field of TypeContrat, written directly by the reader constructor and open to
        /// subclasses.
        /// </summary>
        protected byte typeContrat;

        public int Id { get; set; }
        public int Id_equipe { get; set; }
        // Salaire mensuel, celui de la colonne salaire
        public int Salaire { get; set; }
        /// <summary>
        /// The setter divides by 12 with integer division, so a yearly 100 000 stores 8 333 and
        /// reads back as 99 996.
        /// </summary>
        public int SalaireAnnuel { get { return Salaire * 12; } set { Salaire = value / 12; } }
        public int Prime { get; set; }
        /// <summary>
        /// Holds an eContratsAccepte value as a byte.
        /// </summary>
        public byte Accepte { get; set; }
        public byte TypeContrat { get { return typeContrat; } set { typeContrat = value; } }

        public byte Debut_jour { get; set; }
        public byte Debut_mois { get; set; }
        public short Debut_annee { get; set; }
        public byte Fin_jour { get; set; }
        public byte Fin_mois { get; set; }
        public short Fin_annee { get; set; }
        public byte Emission_jour { get; set; }
        public byte Emission_mois { get; set; }
        public short Emission_annee { get; set; }

        public DateTime DateDebutContrat
        {
            get { return Date(Debut_annee, Debut_mois, Debut_jour); }
            // Only the date parts are kept; the time of day is dropped.
            set { Debut_jour = (byte)value.Day; Debut_mois = (byte)value.Month; Debut_annee = (short)value.Year; }
        }

        public DateTime DateFinContrat
        {
            get { return Date(Fin_annee, Fin_mois, Fin_jour); }
            set { Fin_jour = (byte)value.Day; Fin_mois = (byte)value.Month; Fin_annee = (short)value.Year; }
        }

        public DateTime DateEmissionContrat
        {
            get { return Date(Emission_annee, Emission_mois, Emission_jour); }
            set { Emission_jour = (byte)value.Day; Emission_mois = (byte)value.Month; Emission_annee = (short)value.Year; }
        }

        // Durée en mois, du mois de début au mois de fin
        public int Duree
        {
            // Days are ignored: a contract from 1 July 2024 to 30 June 2026 gives 2 × 12 + 6 − 7 =
            // 23.
            get { return (Fin_annee - Debut_annee) * 12 + Fin_mois - Debut_mois; }
        }

        /// <summary>
        /// Leaves every field at its default, so all three dates read as DateTime.MinValue.
        /// </summary>
        protected Contrat()
        {
        }

        /// <summary>
        /// Id and TypeContrat stay 0 here; the date setters fill the day, month and year fields.
        /// </summary>
        protected Contrat(int id_equipe, DateTime debut, DateTime fin, int salaire, byte accepte, DateTime emission, int prime)
        {
            Id_equipe = id_equipe;
            DateDebutContrat = debut;
            DateFinContrat = fin;
            Salaire = salaire;
            Accepte = accepte;
            DateEmissionContrat = emission;
            Prime = prime;
        }

        // Colonnes communes à DYN_contrat et DYN_contrat_coach
        protected Contrat(SQLiteDataReader r)
        {
            Id = Convert.ToInt32(r["id"]);
            Id_equipe = Convert.ToInt32(r["id_equipe"]);
            Salaire = Convert.ToInt32(r["salaire"]);
            Prime = Convert.ToInt32(r["prime"]);
            Accepte = Convert.ToByte(r["accepte"]);
            // Only this constructor loads type_contrat, writing the backing field directly.
            typeContrat = Convert.ToByte(r["type_contrat"]);
            Debut_jour = Convert.ToByte(r["debut_jour"]);
            Debut_mois = Convert.ToByte(r["debut_mois"]);
            Debut_annee = Convert.ToInt16(r["debut_annee"]);
            Fin_jour = Convert.ToByte(r["fin_jour"]);
            Fin_mois = Convert.ToByte(r["fin_mois"]);
            Fin_annee = Convert.ToInt16(r["fin_annee"]);
            Emission_jour = Convert.ToByte(r["emission_jour"]);
            Emission_mois = Convert.ToByte(r["emission_mois"]);
            Emission_annee = Convert.ToInt16(r["emission_annee"]);
        }

        // Saisons restantes, la saison entamée comptant pour une : un contrat finissant le 1er juillet 2025 donne 2 le 1er mars 2024 et 1 le 1er octobre 2024.
        public int AnneeRestante(DateTime date)
        {
            // On or after the end date the day count is zero or negative, so the result is 0. An
            // undated contract ends at DateTime.MinValue and also gives 0.
            return Math.Max(0, (int)Math.Ceiling((DateFinContrat - date).TotalDays / 365));
        }

        // Un contrat vide (jamais daté) a ses trois champs à 0.
        private static DateTime Date(short annee, byte mois, byte jour)
        {
            // Only the year is tested: a non-zero year with a month or day of 0 makes the DateTime
            // constructor throw ArgumentOutOfRangeException.
            return annee == 0 ? DateTime.MinValue : new DateTime(annee, mois, jour);
        }
    }
}
