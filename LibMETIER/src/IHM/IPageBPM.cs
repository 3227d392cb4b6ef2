namespace LibMETIER.IHM
{
    /// <summary>
    /// Contract shared by the game screens hosted in the central grid; each page can be refilled,
    /// restored from a saved state and resized.
    /// </summary>
    public interface IPageBPM
    {
        /// <summary>
        /// Remplissage spécifique
        /// Le calendrier aura un remplissage spécial par exemple
        /// Liste des joueurs (sélection multiple) : le remplissage dépend de la sélection du joueur dans l'équipe (appelé depuis l'équipe)
        /// </summary>
        void Remplir();

        /// <summary>
        /// Remplissage par état
        /// Contient le style de reaffichage
        /// </summary>
        /// <param name="state"></param>
        void RemplirBack(StateUserControl state);

        /// <summary>
        /// Returns the state later passed back to RemplirBack to redisplay the page as it was.
        /// </summary>
        StateUserControl GetState();

        /// <summary>
        /// Si il n'y a plus besoin d'afficher la page (le joueur n'est plus dans l'équipe)
        /// </summary>
        /// <returns></returns>
        bool CanStillBeDisplayed();

        /// <summary>
        /// Called with the new width and height so the page can adapt its layout to the screen
        /// resolution.
        /// </summary>
        void ModifierLaTailleEnFonctionDeLaResolution(double width, double height);

        /// <summary>
        /// Peut être qu'il y a des conditions spécifiques, et certaines pages ne peuvent pas être supprimées
        /// </summary>
        /// <returns></returns>
        bool CanBeRemovedFromGridCenter();
    }
}
