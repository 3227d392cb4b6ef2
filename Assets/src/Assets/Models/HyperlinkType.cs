using UnityEngine;

namespace Assets.Models
{
    /// <summary>
    /// All the Hyperlink types
    /// </summary>
    public enum HyperlinkType
    {
        /// <summary>
        /// None is zero, the value an unset link type holds.
        /// </summary>
        None,

        Player,

        Team,
        Coach,
        Competition,

        Stats,

        /// <summary>
        /// Competition phase shortname
        /// </summary>
        CompetitionPhase,

        JOUEUR_ET_COACH_PAS_CHANGE_EQUIPE
    }
}
