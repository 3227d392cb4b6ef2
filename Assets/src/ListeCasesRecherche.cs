/*
 * Holds an index, a caption and a flag, and mirrors every change of the flag through Valeur into
 * SearchPlayerController.CorrespondanceTrue at that index.
 */
using System;

public class ListeCasesRecherche
{

    int _index;
    string _legende;
    bool _valeur;

    public ListeCasesRecherche(int ainddex, string legende, bool val)
    {
        _index =ainddex;
        _legende = legende;
        _valeur =val;
    }
    public override string ToString()
    {
        return Index + "-" + Legende + "-" +Valeur;
    }

    public int Index { get { return _index; } set { _index = value; } }
    public string Legende { get { return _legende; } set { _legende = value; } }

    /// <summary>
    /// Only this setter updates CorrespondanceTrue, because the constructor assigns _valeur
    /// directly.
    /// </summary>
    public bool Valeur { get { return _valeur; } set { _valeur = value;
            SearchPlayerController.CorrespondanceTrue[_index] = value;
        } }
}
