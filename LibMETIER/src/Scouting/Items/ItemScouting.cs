/*
 * Defines the abstract base for all scout report observations and the factory that rebuilds them
 * from database rows. Each item holds a row id, the id of its report, a byte type code, a byte
 * value and one integer associated id. The two constructors either take these values for a new
 * item or read them from the current SQLiteDataReader row. GetItemScoutingFromType reads type_item
 * from that row and switches on it to choose a subclass. It then passes the same reader to the
 * subclass's reader constructor, which calls back into the base reader constructor. The virtual
 * accessors return neutral defaults that subclasses override to interpret ObjetAssocie.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items
{
    /// <summary>
    /// Base of every scout report observation: TypeItem picks the subclass, Valeur is a byte score,
    /// and ObjetAssocie holds an id whose meaning depends on the subclass.
    /// </summary>
    public abstract class ItemScouting
    {
        // type_item codes, as read back by GetItemScoutingFromType.
        public static class IdType
        {
            /// <summary>
            /// Only some codes have a named constant here; 2, 3, 5 and 6, for example, appear only
            /// as numbers in the switch. Each constant must equal the case that builds the class of
            /// the same name, such as Ville = 7 and case 7.
            /// </summary>
            public const byte PeutJouerPlusieursPostes = 1, TresGrosPotentiel = 4, Ville = 7, Regulier = 8, NiveauStar = 9, NiveauBon = 10,
                PeuDeBlessures = 14, TresEndurant = 15, ShootFiable = 21, Shoot3PtsFiable = 22, ShootMiDistanceFiable = 23, TirInterieurFiable = 24,
                VilleProche = 26, Sociable = 28, Travailleur = 29, UnSeulPoste = 75, PasInteresseParNotreEquipe = 79, RegressionAVenir = 80,
                NiveauBoutDuBanc = 82, NiveauMauvais = 83, NonCollectif = 84, Petit = 88, PeuEndurant = 89, TirInterieurNonFiable = 90,
                PenetrationNonFiable = 91, TirA3PtsNonFiable = 92, TirMiDistanceNonFiable = 93, TirNonFiable = 94, NeJoueraPasEnC1 = 95,
                PeuDeChancesDeJouerEnC1 = 98, NonPatient = 99, NotSociable = 100;
        }

        private Int32 _id;
        /// <summary>
        /// Id of the report this item belongs to, read from the id_rapport column.
        /// </summary>
        private Int32 _idRapport;
        private Byte _typeItem;
        /// <summary>
        /// Kept as a byte, so it ranges from 0 to 255; neither constructor checks a narrower range.
        /// </summary>
        private Byte _valeur;
        /// <summary>
        /// Subclasses expose this through IdJoueurAssocie or IdCompetitionAssociee; 0 means no
        /// associated object.
        /// </summary>
        private int _objetAssocie;

        /// <summary>
        /// New items get id 0; the real id is assigned through the Id setter once the row exists.
        /// </summary>
        public ItemScouting(Int32 idRapport, Byte type_item, Byte valeur, int objetAssocie)
        {
            _id = 0;
            // The type code is stored as given and not checked against IdType, so each subclass
            // must pass its own code, as ItemScoutingFaibleAuxLFs passes 76.
            _typeItem = type_item;
            _idRapport = idRapport;
            _valeur = valeur;
            _objetAssocie = objetAssocie;
        }
        /// <summary>
        /// Reads the raw columns only; it does not check that type_item matches the subclass being
        /// built, so use GetItemScoutingFromType to pick the class.
        /// </summary>
        public ItemScouting(SQLiteDataReader r)
        {
            // There is no try/catch here, unlike ScoutingPays. A missing column, a DBNull value or
            // an out-of-range number throws out of the constructor and on through
            // GetItemScoutingFromType to its caller.
            _id = Convert.ToInt32(r["id"]);
            _idRapport = Convert.ToInt32(r["id_rapport"]);
            _objetAssocie = Convert.ToInt32(r["objet_associe"]);
            // Convert.ToByte throws OverflowException for a stored value outside 0 to 255, such as
            // 300.
            _valeur = Convert.ToByte(r["valeur"]);
            _typeItem = Convert.ToByte(r["type_item"]);
        }

        #region Accesseurs
        public Int32 Id { get { return _id; } set { _id = value; } }
        /// <summary>
        /// IdRapport stays settable, while TypeItem, Valeur and ObjetAssocie are fixed once the
        /// item is constructed.
        /// </summary>
        public Int32 IdRapport { get { return _idRapport; } set { _idRapport = value; } }
        public Byte TypeItem { get { return _typeItem; } }
        public Byte Valeur { get { return _valeur; } }
        public int ObjetAssocie { get { return _objetAssocie; } }
        #endregion

        #region Accesseurs virtuels
        /// <summary>
        /// Defaults return 0 or an empty key so callers can query any item without knowing its
        /// concrete type.
        /// </summary>
        public virtual int IdCompetitionAssociee { get { return 0; } }
        public virtual int IdJoueurAssocie { get { return 0; } }
        public virtual int IdCoachAssocie { get { return 0; } }
        public virtual int IdEquipeAssociee { get { return 0; } }
        public virtual int IdVilleAssociee { get { return 0; } }
        /// <summary>
        /// Subclasses override this to pick a localization key from their associated id, as
        /// ItemScoutingFaibleAuxLFs does with its competition id.
        /// </summary>
        public virtual string CleLoca { get { return string.Empty; } }
        #endregion

        /// <summary>
        /// Builds the subclass matching the row's type_item code. Codes are not contiguous: 1 to 30
        /// and 75 to 100 are handled, with 26 and 28 to 30 placed out of order.
        /// </summary>
        public static ItemScouting GetItemScoutingFromType(SQLiteDataReader r)
        {
            // Stays null when the code matches no case.
            ItemScouting item = null;
            // The code is read here only to choose the class; the chosen constructor reads
            // type_item again into TypeItem. A stored value above 255 throws OverflowException
            // here instead of reaching the default branch.
            Byte idType = Convert.ToByte(r["type_item"]);
            // Each code must stay in step with the constant passed to base() in the matching
            // subclass constructor, or saved items reload as the wrong type.
            switch (idType)
            {
                // The order of case labels does not affect matching, so listing 3 before 2 changes
                // nothing. A repeated label would not compile, which keeps each code mapped to one
                // class.
                case 1:
                    item = new ItemScoutingPeutJouerPlusieursPostes(r);
                    break;
                case 3:
                    item = new ItemScoutingAmiAvec(r);
                    break;
                case 2:
                    item = new ItemScoutingBonPotentiel(r);
                    break;
                case 4:
                    item = new ItemScoutingTresGrosPotentiel(r);
                    break;
                case 5:
                    item = new ItemScoutingInteresseParNotreEquipe(r);
                    break;
                case 6:
                    item = new ItemScoutingGrand(r);
                    break;
                case 7:
                    item = new ItemScoutingVille(r);
                    break;
                case 26:
                    item = new ItemScoutingVilleProche(r);
                    break;
                case 8:
                    item = new ItemScoutingRegulier(r);
                    break;
                case 9:
                    item = new ItemScoutingNiveauStar(r);
                    break;
                case 10:
                    item = new ItemScoutingNiveauBon(r);
                    break;
                case 11:
                    item = new ItemScoutingAProgresseRecemment(r);
                    break;
                case 12:
                    item = new ItemScoutingExperience(r);
                    break;
                case 13:
                    item = new ItemScoutingExperienceAge(r);
                    break;
                case 14:
                    item = new ItemScoutingPeuDeBlessures(r);
                    break;
                case 15:
                    item = new ItemScoutingTresEndurant(r);
                    break;
                case 16:
                    item = new ItemScoutingBonRebondeur(r);
                    break;
                case 17:
                    item = new ItemScoutingBonDefenseur(r);
                    break;
                case 18:
                    item = new ItemScoutingDefenseurInterieurEtExterieur(r);
                    break;
                case 19:
                    item = new ItemScoutingAmiAvecCoach(r);
                    break;
                case 20:
                    item = new ItemScoutingCollectif(r);
                    break;
                case 21:
                    item = new ItemScoutingShootFiable(r);
                    break;
                case 22:
                    item = new ItemScoutingShoot3PtsFiable(r);
                    break;
                case 23:
                    item = new ItemScoutingShootMiDistanceFiable(r);
                    break;
                case 24:
                    item = new ItemScoutingTirInterieurFiable(r);
                    break;
                case 25:
                    item = new ItemScoutingDriveFiable(r);
                    break;
                case 27:
                    item = new ItemScoutingFortAuxLfs(r);
                    break;
                case 75:
                    item = new ItemScoutingUnSeulPoste(r);
                    break;
                case 76:
                    // Code 76 matches the constant that ItemScoutingFaibleAuxLFs passes to base(),
                    // so items created through that constructor reload as the same class.
                    item = new ItemScoutingFaibleAuxLFs(r);
                    break;
                case 77:
                    item = new ItemScoutingLanguage(r);
                    break;
                case 78:
                    item = new ItemScoutingMaxPotentiel(r);
                    break;
                case 79:
                    item = new ItemScoutingPasInteresseParNotreEquipe(r);
                    break;
                case 80:
                    item = new ItemScoutingRegressionAVenir(r);
                    break;
                case 81:
                    item = new ItemScoutingARegresseDernierement(r);
                    break;
                case 82:
                    item = new ItemScoutingNiveauBoutDuBanc(r);
                    break;
                case 83:
                    item = new ItemScoutingNiveauMauvais(r);
                    break;
                case 84:
                    item = new ItemScoutingNonCollectif(r);
                    break;
                case 85:
                    item = new ItemScoutingBeaucoupDeBlessures(r);
                    break;
                case 86:
                    item = new ItemScoutingMauvaisDefenseur(r);
                    break;
                case 87:
                    item = new ItemScoutingIrregulier(r);
                    break;
                case 88:
                    item = new ItemScoutingPetit(r);
                    break;
                case 89:
                    item = new ItemScoutingPeuEndurant(r);
                    break;
                case 90:
                    item = new ItemScoutingTirInterieurNonFiable(r);
                    break;
                case 91:
                    item = new ItemScoutingPenetrationNonFiable(r);
                    break;
                case 92:
                    item = new ItemScoutingTirA3PtsNonFiable(r);
                    break;
                case 93:
                    item = new ItemScoutingTirMiDistanceNonFiable(r);
                    break;
                case 94:
                    item = new ItemScoutingTirNonFiable(r);
                    break;
                case 95:
                    item = new ItemScoutingNeJoueraPasEnC1(r);
                    break;
                case 96:
                    item = new ItemScoutingMauvaisRebondeur(r);
                    break;
                case 97:
                    item = new ItemScoutingInexperimente(r);
                    break;
                case 98:
                    item = new ItemScoutingPeuDeChancesDeJouerEnC1(r);
                    break;
                case 99:
                    item = new ItemScoutingNonPatient(r);
                    break;
                case 100:
                    item = new ItemScoutingNotSociable(r);
                    break;
                case 28:
                    item = new ItemScoutingSociable(r);
                    break;
                case 29:
                    item = new ItemScoutingTravailleur(r);
                    break;
                case 30:
                    item = new ItemScoutingDifferenceAge(r);
                    break;
                // Unknown codes only print to the console and return null, so callers must skip
                // null items.
                default:
                    // The message includes the code; a row with type_item 31, for example, prints
                    // type=31, and no exception is thrown.
                    Console.WriteLine("ItemScouting type forgotten, type=" + idType);
                    break;
            }
            return item;
        }
    }
}
