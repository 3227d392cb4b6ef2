using System.Collections.Generic;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Matchs.Algorithmes.Parcours
{
    /// <summary>
    /// A path is a tree of steps: each entry is either a single position or a nested Chemin, and
    /// Duree counts the single positions added through both.
    /// </summary>
    public class Chemin : Parcour
    {
        private int _duree;
        /// <summary>
        /// instancie la durée que met un chemin
        /// </summary>
        public int Duree
        {
            get { return _duree; }
            set { _duree = value; }
        }

        /// <summary>
        /// Set to true only by Itineraire once the end of the path lies within 0.3 of the target.
        /// </summary>
        private bool _vaAuBout;
        /// <summary>
        /// instancie si le chemin va directement à la position recherchée
        /// </summary>
        public bool VaAuBout
        {
            get { return _vaAuBout; }
            set { _vaAuBout = value; }
        }

        private List<Parcour> _positionsDuParcours;
        /// <summary>
        /// instancie la liste des positions d'un chemin
        /// </summary>
        public List<Parcour> PositionsDuParcours
        {
            get { return _positionsDuParcours; }
            set { _positionsDuParcours = value; }
        }

        /// <summary>
        /// consctructeur du chemin.
        /// </summary>
        public Chemin()
        {
            _positionsDuParcours = new List<Parcour>();
            _vaAuBout = false;
        }

        /// <summary>
        /// retourne la dernière position
        /// </summary>
        /// <returns>retourne la dernière position</returns>
        public override Position retournerLaDernierePosition()
        {
            // Throws on an empty path; callers that may hold no step should use
            // retournerPositionActuelle, which falls back to (0;0).
            return _positionsDuParcours[_positionsDuParcours.Count - 1].retournerLaDernierePosition();
        }

        /// <summary>
        /// retourne toutes les positions du parcours
        /// </summary>
        /// <returns>retourne toutes les positions du parcours</returns>
        public override List<Position> retournerLesPositions()
        {
            // Flattens nested paths depth first, so positions come out in the order they were
            // added.
            List<Position> lesPostions = new List<Position>();
            for (int i = 0; i < _positionsDuParcours.Count; i++)
            {
                lesPostions.AddRange(_positionsDuParcours[i].retournerLesPositions());
            }

            return lesPostions;
        }

        /// <summary>
        /// retourne la première position du parcours/chemin s'il y a des positions, sinon retourne une position (0;0)
        /// </summary>
        /// <returns>première position du parcours/chemin s'il y a des positions, sinon retourne une position (0;0)</returns>
        public Position retournerPremierePosition()
        {
            if (_positionsDuParcours.Count > 0 && retournerLesPositions().Count > 0)
                return retournerLesPositions()[0];
            else
                return new Position(0, 0);
        }

        /// <summary>
        /// retourne la deuxième position du parcours
        /// </summary>
        /// <returns>deuxième position du parcours</returns>
        public Position retournerDeuxiemePosition()
        {
            // Counts positions across nested steps to find the second one overall. Example: steps
            // [A] then a sub-path [B, C] give B.
            Position positionRecherchee = null;
            int position = 0;

            for (int nbParcour = 0; nbParcour < _positionsDuParcours.Count && positionRecherchee == null; nbParcour++)
            {
                List<Position> posParcour = _positionsDuParcours[nbParcour].retournerLesPositions();
                for (int nbPos = 0; nbPos < posParcour.Count && positionRecherchee == null; nbPos++)
                {
                    position++;
                    if (position == 2)
                        positionRecherchee = posParcour[nbPos];
                }
            }

            // With fewer than two positions, falls back to the first one, or to (0;0) when the
            // path is empty.
            if (positionRecherchee == null)
                positionRecherchee = retournerPremierePosition();

            return positionRecherchee;
        }

        /// <summary>
        /// retourne la position actuelle du Chemin
        /// </summary>
        /// <returns>position actuelle du Chemin</returns>
        public Position retournerPositionActuelle()
        {
            Position pos = new Position(0, 0);
            if (_positionsDuParcours.Count > 0)
            {
                pos = _positionsDuParcours[_positionsDuParcours.Count - 1].retournerLaDernierePosition();
            }
            return pos;
        }

        /// <summary>
        /// crée une nouvelle position au parcours actuel.
        /// </summary>
        /// <param name="_pos">nouvelle position du chemin</param>
        public void AjouterPosition(Position _pos)
        {
            _positionsDuParcours.Add(new ParcoursPosition() { PositionDuParcours = _pos } as Parcour);
            // A single position counts as one tick of duration.
            _duree++;
        }

        /// <summary>
        /// crée un nouveau chemin au chemin actuel
        /// </summary>
        /// <param name="_chemin">nouveau chemin du chemin</param>
        public void AjouterChemin(Chemin _chemin)
        {
            _positionsDuParcours.Add(_chemin as Parcour);
            // The duration of the sub-path is added at the time it is attached; steps added to it
            // later are not counted here.
            _duree += _chemin.Duree;
        }
    }
}
