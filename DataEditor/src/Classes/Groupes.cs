namespace DataEditor
{
    // Regroupements (clé, liste) des requêtes LINQ de l'éditeur
    public class GroupeParDate<K, V>
    {
        /// <summary>
        /// Fields are public and writable, so a group can be changed after it is built. The same
        /// holds for the classes below.
        /// </summary>
        public K DateDebut;
        public V Liste;
        public GroupeParDate(K date_debut, V liste) { DateDebut = date_debut; Liste = liste; }
    }

    public class GroupeParEquipe<K, V>
    {
        public K IdEquipe;
        public V Liste;
        public GroupeParEquipe(K id_equipe, V liste) { IdEquipe = id_equipe; Liste = liste; }
    }

    public class PaysAvecEquipes<K, V>
    {
        public K IdPays;
        public V Liste;
        public PaysAvecEquipes(K id_pays, V liste) { IdPays = id_pays; Liste = liste; }
    }

    // Une équipe et le libellé de son type
    public class EquipeAvecType<E, T>
    {
        public E Equipe;
        public T NomEquipe;
        public EquipeAvecType(E equipe, T nom_equipe) { Equipe = equipe; NomEquipe = nom_equipe; }
    }
}
