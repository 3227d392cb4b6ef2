/*
 * Records one shot: the shooting team's rank, the shot position, the shooter's id, whether it
 * scored, and the elapsed time, all set once by the constructor.
 */
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Matchs.Joue
{
    public class DetailTir
    {
        private byte _rangEquipe;
        private int _tempsEcoule;
        private Position _positionTir;
        private int _idJoueur;
        private bool _isReussi;

        /// <summary>
        /// The parameters come in this order: rank, position, player id, success flag, then elapsed
        /// time.
        /// </summary>
        public DetailTir(byte rang_equipe, Position positionTir,int id_joueur, bool is_reussi, int temps_ecoule)
        {
            try
            {
                _rangEquipe = rang_equipe;
                _positionTir = positionTir;
                _idJoueur = id_joueur;
                _isReussi = is_reussi;
                _tempsEcoule = temps_ecoule;
            }
            catch (Exception ex)
            {
                // An exception is not rethrown. It goes to Monitoring.Exception, tagged with the
                // runtime type name and the constructor's method name.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdJoueurQuiTire
        {
            get { return _idJoueur; }
        }

        public Position PositionTir
        {
            get { return _positionTir; }
        }

        public byte RangEquipeDuTireur
        {
            get { return _rangEquipe; }
        }
    }
}
