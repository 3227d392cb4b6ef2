using System;

namespace LibMETIER.Online.OffLineStorage
{
    /// <summary>
    /// Information not sent to the online service, kept to be sent again later.
    /// </summary>
    [Serializable]
    public abstract class InformationEchouee
    {
    }
}
