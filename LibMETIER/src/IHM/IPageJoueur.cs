namespace LibMETIER.IHM
{
    /// <summary>
    /// Page showing one player, identified by its id.
    /// </summary>
    public interface IPageJoueur
    {
        /// <summary>
        /// Switches the page to another player; refresh defaults to true.
        /// </summary>
        void Update(int id_joueur, bool refresh = true);

        /// <summary>
        /// Retourne l'ID du joueur sur la page actuelle
        /// </summary>
        /// <returns></returns>
        int GetIdJoueur();
    }
}
