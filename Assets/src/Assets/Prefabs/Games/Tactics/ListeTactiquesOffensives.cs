using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibSVC;
using UnityEngine;

namespace Assets.Prefabs.Games.Tactics
{
    /// <summary>
    /// Liste tactiques offensives pour chaque joueurs.
    /// </summary>
    /// 
    public class ListeTactiquesOffensives
    {
        #region Proprietés virtuelles

        /// <summary>
        /// Objet des joueurs
        /// </summary>
        public virtual Joueur ObjetJoueur
        {
            // Base defaults allow every shot type, and their setters ignore writes. Only the
            // in-match subclass keeps changes.
            get { return null; }
        }
        /// <summary>
        /// Postes des joueurs
        /// </summary>
        public virtual string Poste
        {
            get { return string.Empty; }
        }
        /// <summary>
        /// Autorisation des 3pts
        /// </summary>
        public virtual bool TroisPtsAutorisation
        {
            get { return true; }
            set 
            { 
                ;
            }
        }
        /// <summary>
        /// Autorisation des 2points
        /// </summary>
        public virtual bool DeuxptsAutorisation
        {
            get { return true; }
            set
            {
                ;
            }
        }
        /// <summary>
        /// Autorisation des tirs interieurs
        /// </summary>
        public virtual bool TirInterieurAutorisation
        {
            get { return true; }
            set
            {
                ;
            }
        }
        /// <summary>
        /// Autorisation des penetrations
        /// </summary>
        public virtual bool PenetrationAutorisation
        {
            get { return true; }
            set
            {
                ;
            }
        }
        #endregion

    }
    /// <summary>
    ///  Classe réference à un joueur de match en jeu
    /// </summary>
    public class ListeTactiquesOffensivesEnMatch : ListeTactiquesOffensives
    {
        /// <summary>
        /// Initialisation du joueur du match
        /// </summary>
        private JoueurMatchJoue _joueurMatch;

        /// <summary>
        /// Création des tactiques offensives des joueurs du match
        /// </summary>
        /// <param name="joueurMatch"></param>
        public ListeTactiquesOffensivesEnMatch(JoueurMatchJoue joueurMatch)
            : base()
        {
            // The wrapper keeps a reference to the match player, so each setter changes that
            // player's shot permissions at once.
            _joueurMatch = joueurMatch;
        }

        #region proppriétés
        /// <summary>
        /// Objet des joueurs
        /// </summary>
        public override Joueur ObjetJoueur
        {
            get
            {
                return _joueurMatch.ObjetJoueur;
            }
        }
        /// <summary>
        /// Postes des joueurs
        /// </summary>
        public override string Poste
        {
            get
            {
                return _joueurMatch.Poste;
            }
        }
        /// <summary>
        /// Autorisation des 3points
        /// </summary>
        public override bool TroisPtsAutorisation
        {
            get
            {
                return _joueurMatch.TroisPtsAutorisation;
            }
            set
            {
                _joueurMatch.TroisPtsAutorisation = value;
            }
        }
        /// <summary>
        /// Autorisation des 2points
        /// </summary>
        public override bool DeuxptsAutorisation
        {
            get
            {
                return _joueurMatch.DeuxptsAutorisation;
            }
            set
            {
                _joueurMatch.DeuxptsAutorisation = value;
            }
        }
        /// <summary>
        /// Autorisation des tirs intérieurs
        /// </summary>
        public override bool TirInterieurAutorisation
        {
            get
            {
                return _joueurMatch.TirInterieurAutorisation;
            }
            set
            {
                _joueurMatch.TirInterieurAutorisation = value;
            }
        }
        /// <summary>
        /// Autorisation des penetrations
        /// </summary>
        public override bool PenetrationAutorisation
        {
            get
            {
                return _joueurMatch.PenetrationAutorisation;
            }
            set
            {
                _joueurMatch.PenetrationAutorisation = value;
            }
        }
        #endregion proppriétés
    }
}
