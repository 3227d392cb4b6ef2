namespace LibMETIER.IHM
{
    /// <summary>
    /// Tag d'un lien (0 = aucun) : EquipeUser marque l'équipe du joueur.
    /// </summary>
    public enum Hyperlinks { Aucun, Equipe, EquipeUser }
}
