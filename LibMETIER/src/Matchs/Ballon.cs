/*
 * Stores the ball's state for each tick in an ordered list, where the list index is the tick
 * number counted from the oldest state still kept. AjouterPosition appends states, the Get methods
 * read them back by index or from the end, and SupprimerLesXPremiers trims from the front, which
 * shifts every remaining index down. The player holding the ball and a 3D representation object
 * are kept alongside, but the list methods do not use them.
 */
using System;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System.Collections.Generic;
using LibMETIER.Matchs.Joue;

namespace LibMETIER.Matchs
{
    public class Ballon
    {
        const string nomClasse = "Ballon";

        private object _representation3D;

        public JoueurMatchJoue JoueurQuiPossedeLaBalle { get; set; }

        private List<EtatBalle> _ListeDesEtats { get; set; }

        public object Representation3D { get { return _representation3D; } set { _representation3D = value; } }

        public Ballon()
        {
            _ListeDesEtats = new List<EtatBalle>();
        }

        /// <summary>
        /// Returns the player position unchanged; droite has no effect on the result.
        /// </summary>
        public static Position GetPositionBalleFromJoueur(Position _positionJoueur,bool droite)
        {
            return _positionJoueur;
        }
        public void AjouterPosition(Position position,double largeur_balle = 0.7,byte etat = 0,bool isGameplayBallVisible = true,Object representation = null)
        {
            _ListeDesEtats.Add(new EtatBalle(position, etat, largeur_balle, isGameplayBallVisible, representation));
            

        }
        /// <summary>
        /// Builds a new EtatBalle from eb's fields instead of storing eb itself.
        /// </summary>
        public void AjouterPosition(EtatBalle eb)
        {
            _ListeDesEtats.Add(new EtatBalle(eb.PositionDeLaBalle, eb.EtatDeLaBalle, eb.LargeurBalle, eb.IsGameplayBallVisible, eb.Representation3DQuiALaBalle));

        }
        public Position GetPositionFromTicks(int key)
        {
            // A key at or past the end yields the (-50, -50) placeholder instead of throwing.
            if (_ListeDesEtats.Count > key)
            {
                return _ListeDesEtats[key].PositionDeLaBalle;
            }
            else
            {
                return new Position(-50, -50);
            } 
            
        }
        public double GetLargeurBalleFromTicks(int key)
        {
            // There is no bounds check here: key must be below GetEnCours() or the list indexer
            // throws.
            return _ListeDesEtats[key].LargeurBalle;
        }
        public EtatBalle GetEtatBalleFromTicks(int key)
        {
            return _ListeDesEtats[key];
        }
        public Position GetLastPosition()
        {
            // The GetLast methods require at least one stored state.
            return _ListeDesEtats[_ListeDesEtats.Count - 1].PositionDeLaBalle;
        }
        public double GetLastLargeurBalle()
        {
            return _ListeDesEtats[_ListeDesEtats.Count - 1].LargeurBalle;
        }
        public int GetEnCours()
        {
            return _ListeDesEtats.Count;
        }
        public byte GetLastAction()
        {
            return _ListeDesEtats[_ListeDesEtats.Count - 1].EtatDeLaBalle;
        }
        public EtatBalle GetLastEtat()
        {
            return _ListeDesEtats[_ListeDesEtats.Count - 1];
        }
        public virtual void SupprimerLesXPremiers(int nbASupprimer)
        {
            try
            {
                // With 10 states and nbASupprimer = 4, old index 4 becomes index 0 afterwards, so
                // callers holding tick keys must subtract the removed count.
                for (int i = 0; i < nbASupprimer && i < _ListeDesEtats.Count; i++)
                {
                    _ListeDesEtats[i] = null;
                }
                // Removes at most Count entries when nbASupprimer is larger than Count.
                _ListeDesEtats.RemoveRange(0, Math.Min(nbASupprimer, _ListeDesEtats.Count));

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #region POUR_TEST_UNITAIRES_PRINCIPALEMENT: REMONTE TOUTES LES POSITIONS

        /// <summary>
        /// Retourne un dictionnaires des ````EtatBalle```` du plus récent au plus ancien.
        /// Dictionnaires: Key,Value=Count,EtatBalle
        /// </summary>
        public Dictionary<int, EtatBalle> DEBUG_LISTE_ETATS_REVERSE
        {
            get
            {
                Dictionary<int, EtatBalle> Test_etats_reverse = new Dictionary<int, EtatBalle>();
                // Returns at most 99 entries, keyed by their list index. For example, with 150
                // states it walks indices 149 down to 51.
                for (int i = _ListeDesEtats.Count - 1; i > _ListeDesEtats.Count - 100 && i >= 0; i--)
                    Test_etats_reverse.Add(i, _ListeDesEtats[i]);

                return Test_etats_reverse;
            }

        }

        #endregion
    }
}
