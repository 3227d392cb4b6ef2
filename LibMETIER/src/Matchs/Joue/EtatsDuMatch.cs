/*
 * Gives alternative names to the MatchJoue state constants so code can compare
 * MatchJoue.EtatDuMatch against them; nothing here holds state, and each member is a compile-time
 * copy of a MatchJoue value.
 */
namespace LibMETIER.Matchs.Joue
{
    // Valeurs de MatchJoue.EtatDuMatch (voir les constantes CONSTANTE_* de MatchJoue).
    public enum EtatMatch : byte
    {
        FinAction = MatchJoue.CONSTANTE_ARRET_DE_JEU,
        FinCentreJeu = MatchJoue.CONSTANTE_REMISE_EN_JEU
    }

    public static class Statut
    {
        /// <summary>
        /// POSSESSIONENCOURS, EtatsMatch.EN_COURS, PasCommence, FAIRETRAVAILLERLESJOUEURS and
        /// ATT_STATUS_TEMPSMORT all equal CONSTANTE_AUCUN_EVT, so a state test cannot tell these
        /// names apart.
        /// </summary>
        public const int POSSESSIONENCOURS = MatchJoue.CONSTANTE_AUCUN_EVT;
    }

    public static class EtatsMatch
    {
        public const int EN_COURS = MatchJoue.CONSTANTE_AUCUN_EVT;
        /// <summary>
        /// The two CestAuSujetDeLaMain names map to the expelled and injured constants, the same
        /// values MatchsCST exposes as STOPTEMPS_EXPULSES and STOPTEMPS_BLESSES.
        /// </summary>
        public const int PasCommence = MatchJoue.CONSTANTE_AUCUN_EVT, QuartTermine = MatchJoue.CONSTANTE_QUARTTEMPS_FINI, Termine = MatchJoue.CONSTANTE_MATCH_TERMINE,
            PauseTimeout = MatchJoue.CONSTANTE_TEMPS_MORT_EN_COURS, CestAuSujetDeLaMain_Visiteur = MatchJoue.CONSTANTE_EXPULSES, CestAuSujetDeLaMain_Receveur = MatchJoue.CONSTANTE_BLESSES,
            ForfaitVisiteur = MatchJoue.CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_AWAY, ForfaitReceveur = MatchJoue.CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_HOME;
    }

    public static class EnumEtatDuMatch
    {
        /// <summary>
        /// APreparerLaRemiseEnJeu and EtatMatch.FinCentreJeu share CONSTANTE_REMISE_EN_JEU, one as
        /// an int and one as an enum byte, so comparing them needs a cast.
        /// </summary>
        public const int APreparerLaRemiseEnJeu = MatchJoue.CONSTANTE_REMISE_EN_JEU;
    }

    public static class MatchsCST
    {
        public const int FAIRETRAVAILLERLESJOUEURS = MatchJoue.CONSTANTE_AUCUN_EVT;
        public const int ATT_STATUS_TEMPSMORT = MatchJoue.CONSTANTE_AUCUN_EVT;
        /// <summary>
        /// APRES_TEMPSMORT equals EtatMatch.FinAction, since both come from CONSTANTE_ARRET_DE_JEU.
        /// </summary>
        public const int APRES_TEMPSMORT = MatchJoue.CONSTANTE_ARRET_DE_JEU;
        public const int STOPTEMPS_EXPULSES = MatchJoue.CONSTANTE_EXPULSES;
        public const int STOPTEMPS_BLESSES = MatchJoue.CONSTANTE_BLESSES;
        public const int FUTUR_FINDUMATCH = MatchJoue.CONSTANTE_MATCH_TERMINE;
        public const int FUTUR_TEMPSMORT = MatchJoue.CONSTANTE_TEMPS_MORT_EN_COURS;
    }

    // Rang d'équipe (ScoreMatch possession).
    public enum JOUEUR_POSITION : byte { HOME = LibCONSTANTES.Matchs.Matchs_CONSTANTES.EQUIPE_HOME, AWAY = LibCONSTANTES.Matchs.Matchs_CONSTANTES.EQUIPE_AWAY }

    // Fonds de salle (EtatSalle.EtatFondSalle) : le code est le pourcentage de la salle.
    public static class RefCommunes
    {
        public const byte CODE_FOND_SALLE_0_ESPACE_VIDE = 0, CODE_FOND_SALLE_10_ESPACE_VIDE = 10, CODE_FOND_SALLE_20_ESPACE_VIDE = 20,
            CODE_FOND_SALLE_30_ESPACE_VIDE = 30, CODE_FOND_SALLE_40_ESPACE_VIDE = 40, CODE_FOND_SALLE_50_ESPACE_VIDE = 50,
            CODE_FOND_SALLE_60_ESPACE_VIDE = 60, CODE_FOND_SALLE_80_ESPACE_VIDE = 80, CODE_FOND_SALLE_90_ESPACE_VIDE = 90,
            CODE_FOND_SALLE_100_ESPACE_VIDE = 100, CODE_FOND_SALLE_110_ESPACE_VIDE = 110;
    }
}
