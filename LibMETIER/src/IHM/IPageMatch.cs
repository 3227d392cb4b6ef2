using System;

namespace LibMETIER.IHM
{
    /// <summary>
    /// Contract for an in-match page; it is disposable, so its owner must dispose it when the page
    /// goes away.
    /// </summary>
    public interface IPageMatch : IDisposable
    {
        /// <summary>
        /// Qui permet de savoir quelle est la taille désirée si la page doit être redimensionnée (car trop grande)
        /// </summary>
        float WantedWidth { get; set; }
        float WantedHeight { get; set; }

        /// <summary>
        /// Refreshes the match display; the flags and delay tell whether the interface is redrawn
        /// and how far it lags behind the simulation.
        /// </summary>
        void UpdateGUI(Boolean maj_ihm,Boolean after_long_simulation, int delay_compared_to_simulation,int encours);
        void UpdateGUIAfterChanges();
        string GetTypePage();
        void StopRefresh();
        /// <summary>
        /// Resizing is signalled while the resize is in progress and HasBeenResized once it is
        /// done.
        /// </summary>
        void Resizing();
        void HasBeenResized();
    }
}
