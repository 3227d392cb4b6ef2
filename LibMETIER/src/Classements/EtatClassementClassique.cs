using System;

namespace LibMETIER.Classements
{
    /// <summary>
    /// Classe spécifique au type de compétition classique, c'est le bilan de l'équipe à un journée donnée
    /// D'abord conçu au départ pour sauvegarder l'état du classement, mais en gérant Deserialize, je vais pouvoir travailler
    /// directement dessus sans avoir à recalculer
    /// </summary>
    [Serializable()]
    public class EtatClassementClassique
    {
        private int _journee;
        private Int16 _position;
        private Int16 _points;

        public EtatClassementClassique(int journee, Int16 position, Int16 points)
        {
            _journee = journee;
            _position = position;
            _points = points;
        }

        public int Journee
        {
            get { return _journee; }
            set { _journee = value; }
        }

        public Int16 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public Int16 Points
        {
            get { return _points; }
            set { _points = value; }
        }
    }
}
