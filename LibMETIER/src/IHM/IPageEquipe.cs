using System;

namespace LibMETIER.IHM
{
    /// <summary>
    /// Page showing one team; Update switches the team and GetIdEquipe reads the one displayed.
    /// </summary>
    public interface IPageEquipe
    {
        /// <summary>
        /// Update équipe sur la page actuelle
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="refresh"></param>
        void Update(int id_equipe, Boolean refresh = true);        

        /// <summary>
        /// Retourne l'ID de l'équipe sur la page actuelle
        /// </summary>
        /// <returns></returns>
        int GetIdEquipe();       
    }
}
