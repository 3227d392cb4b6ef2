/*
 * Each enum value reuses an Affinite.TypePersonne code, so casting gives that same number.
 */
using LibMETIER.Humains.Affinites;

namespace LibMETIER
{
    public enum TypeEntiteDeLHumain : byte { Joueur = Affinite.TypePersonne.Joueur }

    // Humain : l'entraîneur qui aime (Coach.cs).
    public enum AffiniteEntiteType : byte { Humain = Affinite.TypePersonne.Coach }
}
