/*
 * A pool-standing entry that adds a group byte and a per-round history of position and points to
 * Classement's fields. From an SQLite row, the history arrives as a string deserialized through
 * String_Utils. EtatsHistoriqueString serializes it back through the same helper, so the two must
 * stay compatible.
 */
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibMETIER.Classements
{
    public class ClassementPoule : Classement
    {
        //Groupe (POOL_A,POOL_B,etc)
        private Byte _groupe;

        private List<EtatClassementPoule> _etatsHistorique;

        public ClassementPoule()
        {
            _groupe = 0;
            IdPhase = 0;
            _etatsHistorique = new List<EtatClassementPoule>();
        }

        public ClassementPoule(System.Data.SQLite.SQLiteDataReader r)
        {
            // The list is created before the try, so EtatsHistorique is never null even if a
            // column read fails.
            _etatsHistorique = new List<EtatClassementPoule>();
            try
            {
                Id = System.Convert.ToInt32(r["id"]);
                IdCompetition = System.Convert.ToInt32(r["id_competition"]);
                IdEquipe = System.Convert.ToInt32(r["id_equipe"]);
                IdPhase = System.Convert.ToInt32(r["id_phase"]);
                _groupe = System.Convert.ToByte(r["groupe"]);
                Victoires = System.Convert.ToByte(r["victoires"]);
                Defaites = System.Convert.ToByte(r["defaites"]);
                Position = System.Convert.ToByte(r["position"]);
                Points = System.Convert.ToByte(r["points"]);
                Annee = System.Convert.ToInt16(r["annee"]);
                _etatsHistorique = new List<EtatClassementPoule>();
                // An empty historique keeps the empty list. A value that deserializes to null, or
                // to anything other than List<EtatClassementPoule>, is ignored the same way.
                if (System.Convert.ToString(r["historique"]).Length > 0)
                {
                    Object o = String_Utils.DeserializeObject(System.Convert.ToString(r["historique"]));
                    if (o != null && o is List<EtatClassementPoule>) _etatsHistorique = (List<EtatClassementPoule>)o;
                }
            }
            catch (Exception exc) { Monitoring.Exception(exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Sauvegarde la position au journée passé en paramètre
        /// </summary>
        /// <param name="journee"></param>
        /// <param name="position"></param>
        public void AjouterEtatHistorique(Int32 journee, Int16 position, Int16 points)
        {
            // Rounds of 0 or below are ignored, and a round already present is never overwritten:
            // calling twice with round 5 keeps the first position and points.
            if (journee > 0)
            {
                EtatClassementPoule te = _etatsHistorique.Where(u => u.Journee == journee).FirstOrDefault();
                if (te == null)
                {
                    _etatsHistorique.Add(new EtatClassementPoule(journee, position,points));
                }
            }
        }

        public Byte Groupe
        {
            get { return _groupe; }
            set { _groupe = value; }
        }

        public String EtatsHistoriqueString
        {
            get
            {
                // An empty history gives String.Empty rather than a serialized empty list, which
                // matches the reader constructor skipping deserialization on an empty string.
                if (_etatsHistorique.Count > 0)
                    return String_Utils.SerializeObject(_etatsHistorique);
                else
                    return String.Empty;
            }
        }

        public List<EtatClassementPoule> EtatsHistorique
        {
            get { return _etatsHistorique; }
        }
    }
}
