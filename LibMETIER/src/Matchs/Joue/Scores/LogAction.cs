using System;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Matchs.Joue.Scores
{
    /// <summary>
    /// Un log lié à une action de la balle dans le terrain.
    /// </summary>
    public class LogAction
    {
        // Type d'action d'un lancer franc raté (8 = réussi).
        public const byte LogAction_TiraLF = 9;

        /// <summary>
        /// Id du joueur.
        /// </summary>
        private int _idJoueur;

        /// <summary>
        /// Id de l'équipe en question.
        /// </summary>
        private int _idEquipe;

        /// <summary>
        /// Type de l'action.
        /// </summary>
        private byte _typeAction;

        /// <summary>
        /// Temps écoulé.
        /// </summary>
        private int _tempsEcoule;

        /// <summary>
        /// Score de home après l'action.
        /// </summary>
        private int _scoreHomeAfter;

        /// <summary>
        /// Score de away après l'action.
        /// </summary>
        private int _scoreAwayAfter;

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="id_joueur">Id du joueur.</param>
        /// <param name="id_equipe">Id de l'équipe.</param>
        /// <param name="type_action">Type de l'action.</param>
        /// <param name="temps_ecoule">Temps écoulé.</param>
        /// <param name="score_home_after">Score de home après l'action.</param>
        /// <param name="score_away_after">Score de away après l'action.</param>
        public LogAction(int id_joueur, int id_equipe, byte type_action, int temps_ecoule, int score_home_after, int score_away_after)
        {
            // Every field is set only here and the class exposes only getters, so an entry never
            // changes once it is logged.
            _idJoueur = id_joueur;
            _idEquipe = id_equipe;
            _typeAction = type_action;
            _tempsEcoule = temps_ecoule;
            // Both scores are taken after the action, so they already include any points the
            // action itself produced.
            _scoreHomeAfter = score_home_after;
            _scoreAwayAfter = score_away_after;
        }

        /// <summary>
        /// Le joueur en question.
        /// </summary>
        public int IdJoueur
        {
            get
            {
                return _idJoueur;
            }
        }
        /// <summary>
        /// L'équipe en question.
        /// </summary>
        public int IdEquipe
        {
            get
            {
                return _idEquipe;
            }
        }

        /// <summary>
        /// Le type d'action.
        /// </summary>
        public byte TypeAction
        {
            get
            {
                return _typeAction;
            }
        }

        /// <summary>
        /// Le temps ecoulé.
        /// </summary>
        public int TempsEcoule
        {
            get
            {
                return _tempsEcoule;
            }
        }

        /// <summary>
        /// Le score de home.
        /// </summary>
        public int ScoreHome
        {
            // Returns the score after the action, despite the shorter property name.
            get
            {
                return _scoreHomeAfter;
            }
        }

        /// <summary>
        /// Le score de away.
        /// </summary>
        public int ScoreAway
        {
            get
            {
                return _scoreAwayAfter;
            }
        }
    }
}
