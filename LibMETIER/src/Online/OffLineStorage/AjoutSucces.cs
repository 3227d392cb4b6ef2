/*
 * Serializable record holding one success key string, under the InformationEchouee base type.
 */
using System;
namespace LibMETIER.Online.OffLineStorage
{
    [Serializable]
    public class AjoutSucces : InformationEchouee
    {
        public string cle_succes;

        public AjoutSucces(string cle_succes)
        {
            this.cle_succes = cle_succes;
        }
    }
}
