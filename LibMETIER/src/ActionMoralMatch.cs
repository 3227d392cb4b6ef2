/// <summary>
/// Match action codes with explicit values 0 through 9, one per action.
/// </summary>
public enum ActionMoralMatch
{
    Tir3PtsReussi = 0,
    Tir3ptsRate = 1,
    LFReussi = 2,
    LFRate = 3,
    Tir2PtsReussi = 4,
    Tir2PtsRate = 5,
    Contre = 6,
    TirContre = 7,
    BallePerdue = 8,
    Interception = 9
}
