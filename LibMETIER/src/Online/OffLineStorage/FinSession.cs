/*
 * Serializable record holding one end value as a string, under InformationEchouee.
 */
using System;
namespace LibMETIER.Online.OffLineStorage
{
    [Serializable]
    public class FinSession : InformationEchouee
    {
        public string date_end;

        public FinSession(string date_end)
        {
            this.date_end = date_end;
        }
    }
}
