using System;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibMETIER.Equipes.Salle;
using LibMETIER.Equipes;

namespace LibMETIER.Matchs.Joue
{
    [Serializable]
    public class SalleMatch
    {
        #region methodes accesseurs
        public LibMETIER.Equipes.Salle.SalleXML SalleObjet
        {
            get
            {
                return _salle;
            }
            set
            {
                _salle = value;
            }
        }

        public EtatSalle EtatSalleObjet
        {
            get
            {
                return _etatSalleObjet;
            }
            set
            {
                _etatSalleObjet = value;
            }
        }
        #endregion

        /// <summary>
        /// A null hall is replaced with a SalleXML(0, 0), so SalleObjet is never null after
        /// construction. The parent match is passed on to EtatSalle, which records the positioning
        /// zones.
        /// </summary>
        public SalleMatch(LibMETIER.Equipes.Salle.SalleXML salle, MatchJoue _parent)
        {
            _salle = salle;
            if (salle == null)
            {
                _salle = new LibMETIER.Equipes.Salle.SalleXML(0, 0);
            }
            _etatSalleObjet = new EtatSalle(_parent);
        }

        #region Variables
        /// <summary>
        /// L'objet Salle en question
        /// </summary>
        private SalleXML _salle;

        /// <summary>
        /// Permet de stocker les zones où il y a des positionnements à faire suite aux attaques / défenses en cours et explications de la salle
        /// </summary>
        private EtatSalle _etatSalleObjet;
        #endregion
    }
}
