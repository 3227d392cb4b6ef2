namespace LibMEMOIRE.Options
{
    // Codes stored in Parameters; the units match Options_CONSTANTES.UNITE_*.
    public enum TYPE_UNITE_TAILLE_JOUEURS_OPTION : byte { CM = 0 }
    public enum TYPE_UNITE_POIDS_JOUEURS_OPTION : byte { KG = 0 }
    public enum TYPE_3D_QUALITE_OPTION : byte { NORMAL = 0 }
    public enum TYPE_AFFICHAGE_COTE_OPTION : byte { GAUCHE = 0 }
    // 0 shows the home team first (Options_Memoire.TypeAffichageMatch.Normal).
    public enum TYPE_AFFICHAGE_MATCHS_OPTION : byte { ANCIENNE_VERSION = 0 }
}
