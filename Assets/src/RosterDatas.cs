/*
 * Supplies the positions offered in a roster as two parallel lists, localized labels and byte
 * values, where index i holds position i + 1. Positions 1 to 6 are always present, and 7 is
 * appended only when requested. ListeJoueursRoster reads both lists with the same index.
 */
using System.Collections.Generic;

public class RosterDatas
{
    private List<string> _postesStrings;
    private List<byte> _postesValeurs;

    #region Constructeurs

    /// <summary>
    /// Labels are fetched from resources once, at construction, so they follow the language active
    /// at that moment.
    /// </summary>
    public RosterDatas(bool inclure_poste_exclu)
    {
        _postesStrings = new List<string>() { LibLOCA.Localisation.GetStringFromResources("POSTE_1"), 
                                            LibLOCA.Localisation.GetStringFromResources("POSTE_2"), 
                                            LibLOCA.Localisation.GetStringFromResources("POSTE_3"), 
                                            LibLOCA.Localisation.GetStringFromResources("POSTE_4"), 
                                            LibLOCA.Localisation.GetStringFromResources("POSTE_5"),
                                             LibLOCA.Localisation.GetStringFromResources("POSTE_6"),
                                            };
        _postesValeurs = new List<byte>() { 1, 2, 3, 4, 5, 6};

        if (inclure_poste_exclu)
        {
            _postesStrings.Add(LibLOCA.Localisation.GetStringFromResources("POSTE_7"));
            _postesValeurs.Add(7);
        }
    }
    #endregion


    #region Accesseur & Mutateur

    public List<string> PostesPossiblesString
    {
        get
        {
            return _postesStrings;
        }
    }

    public List<byte> PostesValeurs
    {
        get
        {
            return _postesValeurs;
        }
    }
    #endregion

    /// <summary>
    /// Unlike the instance lists, this builds a new dictionary on every call and includes position
    /// 7 unconditionally.
    /// </summary>
    public static Dictionary<byte, string> GetPostesPossibles()
    {
        return new Dictionary<byte, string>()
        {
            { 1, LibLOCA.Localisation.GetStringFromResources("POSTE_1") },
            { 2, LibLOCA.Localisation.GetStringFromResources("POSTE_2") },
            { 3, LibLOCA.Localisation.GetStringFromResources("POSTE_3") },
            { 4, LibLOCA.Localisation.GetStringFromResources("POSTE_4") },
            { 5, LibLOCA.Localisation.GetStringFromResources("POSTE_5") },
            { 6, LibLOCA.Localisation.GetStringFromResources("POSTE_6") },
            { 7, LibLOCA.Localisation.GetStringFromResources("POSTE_7") }
        };
    }
}
