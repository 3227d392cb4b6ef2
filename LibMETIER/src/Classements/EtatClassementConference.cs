using System;

namespace LibMETIER.Classements
{
    /// <summary>
    /// Classe spécifique au type de compétition par conférences, c'est le bilan de l'équipe à un journée donnée
    /// D'abord conçu au départ pour sauvegarder l'état du classement, mais en gérant Deserialize, je vais pouvoir travailler
    /// directement dessus sans avoir à recalculer
    /// </summary>
    [Serializable()]
    public class EtatClassementConference
    {
        /// <summary>
        /// The day key is unique within one history unless states were added with
        /// forceAddHistorique.
        /// </summary>
        private int _journee;
        private Int16 _positionConference;
        private Int16 _positionDivision;
        private Int16 _points;

        public EtatClassementConference(int journee, Int16 position_conference, Int16 position_division, Int16 points)
        {
            _journee = journee;
            _positionConference = position_conference;
            _positionDivision = position_division;
            _points = points;
        }

        public int Journee
        {
            get { return _journee; }
            set { _journee = value; }
        }

        public Int16 PositionConference
        {
            get { return _positionConference; }
            set { _positionConference = value; }
        }
        public Int16 PositionDivision
        {
            get { return _positionDivision; }
            set { _positionDivision = value; }
        }

        public Int16 Points
        {
            get { return _points; }
            set { _points = value; }
        }
    }
}
