/*
 * Snapshot of one participant at one tick: where they stand, the point they face and the action
 * tied to that tick, all stored exactly as given.
 */
using LibTRANSVERSE.Classes;
using LibMETIER.Systemes.ElementsSystemes;

namespace LibMETIER.Matchs
{
    public class EtatHumain
    {
        public Position PositionOuJeSuis;
        public Position PositionQueJeRegarde;
        public IElementAction ActionAssociee;

        public EtatHumain(Position _position, IElementAction actionAssociee, Position positionARegarder)
        {
            PositionOuJeSuis = _position;
            ActionAssociee = actionAssociee;
            PositionQueJeRegarde = positionARegarder;
        }
    }
}
