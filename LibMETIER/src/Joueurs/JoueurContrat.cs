/*
 * Holds a single salary figure for a player's contract, starting at 0 and freely readable and
 * writable.
 */
namespace LibMETIER.Joueurs
{
    public class JoueurContrat
    {
        private int _salaire;


        public int Salaire
        {
            get { return _salaire; }
            set { _salaire = value; }
        }

        #region constructeur
        public JoueurContrat()
        {
            _salaire = 0;
        }
        #endregion
    }
}
