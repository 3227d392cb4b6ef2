/*
 * Names passing, defense, speed and other codes used by play systems and the match engine, mostly
 * as aliases of Systemes_CONSTANTES and Representations_CONSTANTES values; holds no state.
 */
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;

namespace LibMETIER.Systemes.ElementsSystemes
{
    public static class CST_TypePasse
    {
        public const byte Lobee = Systemes_CONSTANTES.TYPE_PASSE_LOBEE;
        public const byte Direct = Systemes_CONSTANTES.TYPE_PASSE_DIRECTE;
        public const byte ATerre = Systemes_CONSTANTES.TYPE_PASSE_A_TERRE;
    }

    /// <summary>
    /// Same three values as CST_TypePasse, as an enum; a byte from either converts to the other by
    /// a cast.
    /// </summary>
    public enum GeneralEnumPasseTypePasse : byte
    {
        PASSE_LOBEE = Systemes_CONSTANTES.TYPE_PASSE_LOBEE,
        PASSE_DIRECTE = Systemes_CONSTANTES.TYPE_PASSE_DIRECTE,
        PASSE_A_TERRE = Systemes_CONSTANTES.TYPE_PASSE_A_TERRE
    }

    public static class TypePasse_CONSTANTES
    {
        /// <summary>
        /// A classic pass is the direct pass, so CLASSIQUE equals CST_TypePasse.Direct.
        /// </summary>
        public const byte CLASSIQUE = Systemes_CONSTANTES.TYPE_PASSE_DIRECTE;
    }

    // Passes des remises en jeu (mêmes valeurs que dans RemiseEnJeuFond).
    public static class TypePasseBallon
    {
        public const byte RemiseAZeroJoueur = 0;
        public const byte RemiseAZeroArbitre = 2;
    }

    // Valeurs de EquipeMatchJoue.TypeDefense.
    public enum TypesOffensives : byte { INDIVIDUELLE, INDIVIDUELLE_SUR_BALLON, ZONE_23, ZONE_32, ZONE_131, ZONE_PRESS }

    /// <summary>
    /// No byte base type, unlike the other enums here, so its values are int.
    /// </summary>
    public enum Equipe_Systeme_Defense { INDIV_DEMI_TERRAIN, INDIV_TOUT_TERRAIN }

    public static class TypesDefense
    {
        /// <summary>
        /// Plain byte codes 0 to 5, separate from the TypesOffensives enum, whose implicit values
        /// also start at 0.
        /// </summary>
        public const byte INDIVIDUELLE = 0, MIXTE = 1, ZONE = 2, ZONEDROITE = 3, ZONEGAUCHE = 4, ZONE_TRIANGLE = 5;
    }

    /// <summary>
    /// Starts at 1, so each member's value is the player number: JOUEUR_5 is 5.
    /// </summary>
    public enum Ordres_Simplifies_Individuels : byte { JOUEUR_1 = 1, JOUEUR_2, JOUEUR_3, JOUEUR_4, JOUEUR_5 }

    // Rangs de vitesse lus par Systemes_CONSTANTES.GetVitesseMs (0 = la plus lente).
    public enum RangVitesse : byte { VitesseLente, VitesseReflechie, VitesseNormale, VitesseMoyenne, VitesseCourse }

    public static class Vitesses
    {
        /// <summary>
        /// RangVitesse is numbered implicitly from 0, so COURIR is rank 3 and COURIR_RAPIDEMENT
        /// rank 4, the fastest.
        /// </summary>
        public enum VitessesDebout : byte { COURIR = (byte)RangVitesse.VitesseMoyenne, COURIR_RAPIDEMENT = (byte)RangVitesse.VitesseCourse }
    }

    /// <summary>
    /// Reinforcements move at the top rank, the same value as COURIR_RAPIDEMENT.
    /// </summary>
    public enum VitesseDeDeplacement : byte { Renforts = (byte)RangVitesse.VitesseCourse }

    // Systeme.TypeDeFinDuSysteme (voir Systeme.AjouterObjectifToJoueur).
    public static class TypeFinDuSysteme
    {
        public const int TIRDERRIERELARC = 0, TIRDUSYSTEMEMILIEUDETERRAIN = 1, PENETRATION = 2, TIRINTERIEUR = 3;
    }

    public static class TypeLayUp
    {
        public const byte AmorticLayup = Representations_CONSTANTES.TYPE_PENETRATION_LAYUP_COURT;
    }

    public static class RolesBasket
    {
        public const byte INTERIEUR = 3, CENTRE = 4;
    }

    // États de la balle (EtatBalle.EtatDeLaBalle).
    public enum PositionCourante : byte { BallonTransparentAvecInter = 3, BallonOpaqueInter = 4 }

    public static class ECameraType
    {
        public const byte BallonOffensif = 6;
    }

    public static class EtatJoueur
    {
        public enum EtatAbstrait : byte { DEPLACEMENT_BALLE_NON_STRICT = 5 }
    }
}
