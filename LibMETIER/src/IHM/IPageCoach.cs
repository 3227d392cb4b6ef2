using System;

namespace LibMETIER.IHM
{
    /// <summary>
    /// Page showing one coach, identified by its id.
    /// </summary>
    public interface IPageCoach
    {
        /// <summary>
        /// Switches the page to another coach; refresh defaults to true.
        /// </summary>
        void Update(int id_coach, Boolean refresh = true);

        /// <summary>
        /// Retourne l'ID du coach sur la page actuelle
        /// </summary>
        /// <returns></returns>
        int GetIdCoach();
    }
}
