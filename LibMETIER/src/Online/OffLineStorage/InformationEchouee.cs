using System;

namespace LibMETIER.Online.OffLineStorage
{
    // Information not sent to the online service, kept to be sent again later.
    [Serializable]
    public abstract class InformationEchouee
    {
    }
}
