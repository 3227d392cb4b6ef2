namespace LibMETIER.IHM
{
    // Tag d'un lien (0 = aucun) : EquipeUser marque l'équipe du joueur.
    public enum Hyperlinks { Aucun, Equipe, EquipeUser }
}
