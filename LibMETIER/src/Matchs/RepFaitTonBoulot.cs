/*
 * Base response for the job requests, starting with the target not reached and no previous action.
 * LastAction pairs a player post with a shot type.
 */
using System;
using LibMETIER.Matchs.ActionsPrecedentes;

namespace LibMETIER.Matchs
{


    #region Classes de reponse
    [Serializable]
    public abstract class RepFaitTonBoulot
    {
        public bool IsAtteint;
        public ActionTerminee ActionPrecedente;

        public RepFaitTonBoulot()
        {
            this.ActionPrecedente = null;
            this.IsAtteint = false;
        }
    }
    #endregion

    internal class LastAction
    {
        public int JoueurPoste { get; set; }
        public int TypeTir { get; set; }

        public LastAction(int _joueurPoste, int type)
        {
            this.JoueurPoste = _joueurPoste;
            this.TypeTir = type;
        }
    }
}
