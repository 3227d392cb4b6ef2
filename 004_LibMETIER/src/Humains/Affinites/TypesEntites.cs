using LibMETIER.Humains.Affinites;

namespace LibMETIER
{
    public enum TypeEntiteDeLHumain : byte { Joueur = Affinite.TypePersonne.Joueur }

    /// <summary>
    /// Humain : l'entraîneur qui aime (Coach.cs).
    /// </summary>
    public enum AffiniteEntiteType : byte { Humain = Affinite.TypePersonne.Coach }
}
