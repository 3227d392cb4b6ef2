/*
 * Defines the player rating indexes and the subsets of them used for training, ageing and physical
 * traits. Attribut numbers the ratings 0 to 23 in declaration order and sets CREATION_SHOOT to 25,
 * leaving 24 for the private EXPERIENCE index. E_ATTRIBUTS_JOUEURS gives the same numbers under
 * other names. Each list property builds a new List on every read, so a caller may modify the
 * result without affecting later reads.
 */
using System.Collections.Generic;

namespace LibCONSTANTES.Joueurs
{
    public static class Joueurs_CONSTANTES
    {
        //index des notes comme les lisent JoueurAttributs.GetAttribut / UpdateAttribut (24 : expérience)
        public enum Attribut : byte
        {
            PLACEMENT, DEFENSE_INTERIEURE, DEFENSE_EXTERIEURE, INTERCEPTION, REBOND_OFFENSIF, REBOND_DEFENSIF,
            TROIS_POINTS, DEUX_POINTS, LANCERS_FRANCS, DRIBBLE, PASSE, PENETRATION, TIR_INTERIEUR, CONTRE,
            SANG_FROID, REGULARITE, COLLECTIF, VITESSE, ENDURANCE, DETENTE, PUISSANCE, ACCELERATION,
            /// <summary>
            /// The explicit 25 keeps 24 free; adding a member before INFLUENCE would shift every
            /// implicit value after it and could land on 24.
            /// </summary>
            EXPLOSIVITE, INFLUENCE, CREATION_SHOOT = 25
        }

        /// <summary>
        /// Each member takes its value from Attribut, so casting between the two enums keeps the
        /// index even where the names differ: ATT_FORCE and PUISSANCE are both 20, ATT_ADRESSE and
        /// ACCELERATION both 21.
        /// </summary>
        public enum E_ATTRIBUTS_JOUEURS : byte
        {
            ATT_PLACEMENT = Attribut.PLACEMENT,
            ATT_DEF_INT = Attribut.DEFENSE_INTERIEURE,
            ATT_DEF_EXT = Attribut.DEFENSE_EXTERIEURE,
            ATT_INTERCEPTION = Attribut.INTERCEPTION,
            ATT_RBD_OFF = Attribut.REBOND_OFFENSIF,
            ATT_RBD_DEF = Attribut.REBOND_DEFENSIF,
            ATT_3PTS = Attribut.TROIS_POINTS,
            ATT_2PTS = Attribut.DEUX_POINTS,
            ATT_LF = Attribut.LANCERS_FRANCS,
            ATT_DRIBBLE = Attribut.DRIBBLE,
            ATT_PASSE = Attribut.PASSE,
            ATT_DRIVE = Attribut.PENETRATION,
            ATT_INTERIEUR = Attribut.TIR_INTERIEUR,
            ATT_CONTRE = Attribut.CONTRE,
            ATT_AGRESSIVITE = Attribut.SANG_FROID,
            ATT_CONSTANCE = Attribut.REGULARITE,
            ATT_ESPRIT_EQUIPE = Attribut.COLLECTIF,
            ATT_VITESSE = Attribut.VITESSE,
            ATT_ENDURANCE = Attribut.ENDURANCE,
            ATT_DETENTE = Attribut.DETENTE,
            ATT_FORCE = Attribut.PUISSANCE,
            ATT_ADRESSE = Attribut.ACCELERATION,
            ATT_EXPLOSIVITE = Attribut.EXPLOSIVITE,
            ATT_INFLUENCE = Attribut.INFLUENCE,
            ATT_CREATION = Attribut.CREATION_SHOOT
        }

        //rang d'un attribut dans un profil de joueur (0 : absent du profil)
        public const byte AttributPrincipal = 1;
        public const byte AttributSecondaire = 2;
        public const byte AttributTertiaire = 3;

        private const byte EXPERIENCE = 24;

        //ListeDesAttributs[i] == i : des appelants parcourent les index 0..Count-1 comme des attributs
        public static List<byte> ListeDesAttributs
        {
            get
            {
                List<byte> liste = new List<byte>();
                // Runs from 0 to 25 inclusive, giving 26 entries, and includes 24, which has no
                // Attribut member.
                for (byte i = 0; i <= (byte)Attribut.CREATION_SHOOT; i++)
                    liste.Add(i);
                return liste;
            }
        }

        public static List<byte> ListeDesAttributsAEntrainer
        {
            get
            {
                List<byte> liste = ListeDesAttributs;
                // Removes 24 from the fresh list and leaves 25 entries; other callers are
                // unaffected because ListeDesAttributs built a new list.
                liste.Remove(EXPERIENCE);
                return liste;
            }
        }

        public static List<byte> ListeDesAttributsPhysiques
        {
            get
            {
                // Indexes 17 to 22.
                return new List<byte> { (byte)Attribut.VITESSE, (byte)Attribut.ENDURANCE, (byte)Attribut.DETENTE,
                    (byte)Attribut.PUISSANCE, (byte)Attribut.ACCELERATION, (byte)Attribut.EXPLOSIVITE };
            }
        }

        //attributs mentaux : l'âge ne les fait pas baisser
        public static List<byte> ListeDesAttributsQuiNeRegressentPas
        {
            get
            {
                // Indexes 0, 14, 15, 16 and 23.
                return new List<byte> { (byte)Attribut.PLACEMENT, (byte)Attribut.SANG_FROID, (byte)Attribut.REGULARITE,
                    (byte)Attribut.COLLECTIF, (byte)Attribut.INFLUENCE };
            }
        }
    }
}
