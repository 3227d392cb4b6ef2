/*
 * Pairs a club team with its town and caches the town's latitude and longitude in a two-element
 * array, which holds zeros when the town is unknown.
 */
using LibMETIER.Equipes.Clubs;
using LibMETIER.Geographie;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class GeographicSort
    {
        // Champs privés
        private EquipeClub _equipe;
        private Ville _ville;
        private double[] _valeurs;

        // Constructeur
        public GeographicSort(EquipeClub equipe, Ville ville)
        {
            _equipe = equipe;
            _ville = ville;
            if (_ville == null)
            {
                // A missing town gives coordinates (0, 0) rather than a null array, so readers of
                // Valeurs never get null from the constructor.
                _valeurs = new double[2];
            }
            else
            {
                _valeurs = new double[] { ville.Latitude, ville.Longitude };
            }
        }

        /// <summary>
        /// Builds new coordinates from the copied town instead of sharing the source's array; the
        /// team and town references themselves are shared.
        /// </summary>
        public GeographicSort(GeographicSort copie)
        {
            _equipe = copie.Equipe;
            _ville = copie._ville;
            if(_ville != null)
                _valeurs = new double[] { _ville.Latitude, _ville.Longitude };
            else
                _valeurs = new double[2];
        }

        public Ville Ville
        {
            get { return _ville; }
            set { _ville = value; }
        }

        public EquipeClub Equipe
        {
            get { return _equipe; }
            set { _equipe = value; }
        }

        public double[] Valeurs
        {
            get { return _valeurs; }
            set { _valeurs = value; }
        }
    }
}
