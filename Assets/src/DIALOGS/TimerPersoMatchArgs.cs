/*
 * Event arguments carrying one boolean, DoitOnDeplacerLesJoueurs, which the constructor sets and
 * the property can read or change afterwards.
 */
using System;

namespace DIALOGS
{
    public class TimerPersoMatchArgs : EventArgs
    {
        private bool _doitOnDeplacerLesJoueurs;

        public TimerPersoMatchArgs(bool deplacer_les_joueurs)
        {
            this._doitOnDeplacerLesJoueurs = deplacer_les_joueurs;
        }

        public bool DoitOnDeplacerLesJoueurs
        {
            get
            {
                return this._doitOnDeplacerLesJoueurs;
            }
            set
            {
                this._doitOnDeplacerLesJoueurs = value;
            }
        }
    }
}
