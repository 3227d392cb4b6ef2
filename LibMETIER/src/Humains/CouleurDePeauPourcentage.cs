using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace LibMETIER.Humains
{
    /// <summary>
    /// Represente la couleur de la peau et le pourcentage de groupes.
    /// Chaque pays a une repartition de couleurs de peau differentes, ce qui va impacter le personnage
    /// au moment de la genération.
    /// </summary>
    public class CouleurDePeauPourcentage
    {
        private int _idPays;
        private byte _couleurPeau;
        private byte _pourcentage;

        public CouleurDePeauPourcentage(int id_pays, byte type_couleur, byte pourcentage)
        {
            _idPays = id_pays;
            _couleurPeau = type_couleur;
            _pourcentage = pourcentage;
        }

        /// <summary>
        /// On a read or conversion failure the error is logged and the fields keep their defaults
        /// (0).
        /// </summary>
        public CouleurDePeauPourcentage(SQLiteDataReader r)
        {
            try
            {
                _idPays = Convert.ToInt32(r["id_pays"]);
                _couleurPeau = Convert.ToByte(r["couleur_peau"]);
                _pourcentage = Convert.ToByte(r["pourcentage"]);
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public byte TypeCouleur { get { return _couleurPeau; } }
        public byte Pourcentage { get { return _pourcentage; } }
    }

    /// <summary>
    /// Gere la repartition des couleurs de la peau d'un seul pays.
    /// Peut générer une couleur de peau prealablement.
    /// </summary>
    public class RepartitionCouleurPeau
    {
        private List<CouleurDePeauPourcentage> _couleursDePeau;
        private int _idPays;
        /// <summary>
        /// Representation du total de hasard fourni par tous les represesentant des couleurs pondérées. 
        /// _hasardCouleursDePeau.Count = Somme des pourcentages de couleurs differentes
        /// </summary>
        private List<byte> _hasardCouleursDePeau;

        /// <summary>
        /// Builds a weighted draw list in which each colour appears Pourcentage times. Example:
        /// {colour 10: 70, colour 40: 30} gives 100 entries, so colour 10 is drawn 70% of the time.
        /// The weights do not need to add up to 100.
        /// </summary>
        public RepartitionCouleurPeau(int id_pays, List<CouleurDePeauPourcentage> couleursDePeau)
        {
            _idPays = id_pays;
            _couleursDePeau = couleursDePeau;

            // A null or empty list falls back to seven colours with equal weight.
            if (_couleursDePeau == null || _couleursDePeau.Count == 0) GenererCouleursParDefaut();

            _hasardCouleursDePeau = new List<byte>();
            for (int i = 0; i < _couleursDePeau.Count; i++)
            {
                for (int j = 0; j < _couleursDePeau[i].Pourcentage; j++)
                {
                    _hasardCouleursDePeau.Add(_couleursDePeau[i].TypeCouleur);
                }
            }
        }

        public byte RechercherCouleurDePeau(Random random)
        {
            // Returns 40 when every weight is zero. That is the same default skin colour
            // Personne() uses.
            return _hasardCouleursDePeau.Count > 0 ? _hasardCouleursDePeau[random.Next(0, _hasardCouleursDePeau.Count)] : (byte)40;
        }

        private void GenererCouleursParDefaut()
        {
            _couleursDePeau = new List<CouleurDePeauPourcentage>();
            _couleursDePeau.Add(new CouleurDePeauPourcentage(_idPays, 60, 10));
            _couleursDePeau.Add(new CouleurDePeauPourcentage(_idPays, 0, 10));
            _couleursDePeau.Add(new CouleurDePeauPourcentage(_idPays, 10, 10));
            _couleursDePeau.Add(new CouleurDePeauPourcentage(_idPays, 30, 10));
            _couleursDePeau.Add(new CouleurDePeauPourcentage(_idPays, 40, 10));
            _couleursDePeau.Add(new CouleurDePeauPourcentage(_idPays, 20, 10));
            _couleursDePeau.Add(new CouleurDePeauPourcentage(_idPays, 50, 10));
        }


    }
}
