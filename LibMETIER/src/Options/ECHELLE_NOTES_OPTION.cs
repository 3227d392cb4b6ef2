namespace LibMETIER.Options
{
    // Échelle des notes (Parameters.TYPE_ECHELLE_NOTES) : sur 20 ou sur 100.
    public enum ECHELLE_NOTES_OPTION : byte { EN_20, EN_100 }
}
