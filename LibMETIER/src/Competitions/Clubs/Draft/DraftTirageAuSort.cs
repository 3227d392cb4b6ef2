/*
 * Holds one lottery row of a draft: the pick's round and position, its lottery chance and the
 * standing position it is tied to. DraftInformations loads these rows for its draft id. Every
 * property is read-only, and a failed column conversion is logged, leaving the fields after it at
 * zero.
 */
using System;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs.Draft
{
    public class DraftTirageAuSort
    {
        private int _id;
        private int _idDraft;
        private int _idCompetition;

        private short _positionPick;
        private byte _tourPick;
        private byte _typeTirageAuSort;
        private float _chance;
        private short _positionClassement;

        public DraftTirageAuSort(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idDraft = Convert.ToInt32(r["id_draft"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _positionPick = Convert.ToInt16(r["position_pick"]);
                _tourPick = Convert.ToByte(r["tour_pick"]);
                _typeTirageAuSort = Convert.ToByte(r["type_tirage_au_sort"]);
                _chance = Convert.ToSingle(r["chance"]);
                _positionClassement = Convert.ToInt16(r["position_classement"]);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Tour exposes _tourPick and ChanceLotterie exposes _chance under different names.
        /// </summary>
        public byte Tour
        {
            get { return _tourPick; }
        }

        public short PositionPick
        {
            get { return _positionPick; }
        }

        public float ChanceLotterie
        {
            get { return _chance; }
        }
        public short PositionClassement
        {
            get { return _positionClassement; }
        }
        public int Id
        {
            get { return _id; }
        }
    }
}
