using System;

/// <summary>
/// One entry of the list of play actions: wraps a FondamentalBasket with an id, a removable flag
/// and a duration in milliseconds.
/// </summary>
public class ListeSystemeActions
{
    #region Membres

    LibMETIER.Systemes.ElementsSystemes.FondamentalBasket _element;
    int _id;
    bool _suppr;
    int _duree;

    #endregion Membres

    #region Constructeurs

    /// <summary>
    /// Initialise l'objet ActionPassée
    /// </summary>
    /// <param name="element">l'actions passée</param>
    /// <param name="Suppression">faux si l'action st définitive (tir, rebond, etc..au lancer).</param>
    /// <param name="duree">la durée de l'action</param>
    public ListeSystemeActions(LibMETIER.Systemes.ElementsSystemes.FondamentalBasket element, int id, bool Suppression, int duree)
    {
        _element = element;
        _id = id;
        _suppr = Suppression;
        _duree = duree;
    }

    #endregion Constructeurs

    /// <summary>
    /// affiche le texte de l'action
    /// </summary>
    public string Texte
    {
        get
        {
            string c = string.Empty;
            // Actions that require holding the ball get the localized "NEWSYS_BB" suffix;
            // otherwise the text ends with a trailing space.
            if (_element.DoitPossederLaBalle)
            {
                c = LibLOCA.Localisation.GetStringFromResources("NEWSYS_BB");
            }
            return _element.ToString() + " " + c;
        }
    }

    public int Id
    {
        get { return _id; }
        set { _id = value; }
    }


    public string Duree
    {
        get
        {
            // Duration is stored in milliseconds and shown in seconds to one decimal, e.g. 2350 ms
            // gives 2.4 followed by the localized seconds unit.
            return Math.Round((double)_duree / 1000d, 1) + " " + LibLOCA.Localisation.GetStringFromResources("S");
        }
    }

    /// <summary>
    /// dira s'il est possible de supprimer l'action résolue ou non (à faire pour le tir, le lancer etc..)
    /// </summary>
    public bool EstCeSupprimable
    {
        // False for actions that cannot be undone once resolved, such as a shot or a rebound.
        get { return _suppr; }
    }

    /// <summary>
    /// Texte pour indiquer que l'action sera supprimée (placé sur le survol de la croix)
    /// </summary>
    public string TooltipSupprimer
    {
        get { return LibLOCA.Localisation.GetStringFromResources("NEWSYS_SUPPRIMER"); }
    }

    public LibMETIER.Systemes.ElementsSystemes.FondamentalBasket Element
    {
        get { return _element; }
    }
}
