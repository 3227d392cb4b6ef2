/*
 * Describes the next play to run: a game system id, the player's id, a shot type and the team
 * rank. The rank is fixed by the constructor and read-only. The other three values can be set and
 * are 0 until assigned.
 */
namespace LibMETIER.Matchs.Joue
{
    public class ProchainSystemeObjet
    {
        private int _idSysteme;
        private int _idDuJoueur;
        private byte _rangEquipe;
        private int _typeTir;

        /// <summary>
        /// id du systeme de jeu
        /// </summary>
        public int IdSysteme
        {
            get { return _idSysteme; }
            set { _idSysteme = value; }
        }

        /// <summary>
        /// id du datasource(ou base de donnees du joueur)
        /// </summary>
        public int IdDuJoueur
        {
            get { return _idDuJoueur; }
            set { _idDuJoueur = value; }
        }

        public byte RangEquipe
        {
            get { return _rangEquipe; }
        }

        public int TypeTir
        {
            get { return _typeTir; }
            set { _typeTir = value; }
        }


        public ProchainSystemeObjet(byte rang_equipe)
        {
            _rangEquipe = rang_equipe;
        }
    }
}
