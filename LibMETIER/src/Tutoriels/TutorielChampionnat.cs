/*
 * Links one tutorial to one championship by id, filling its three properties from the three
 * integer columns of a database row.
 */
namespace LibMETIER.Tutoriels {
  using System;
  using System.Data.SQLite;
  using LibTRANSVERSE.Helper;

  public class TutorielChampionnat {
    #region VARIABLES DE DONNEES PRIVEES
    private int _id;
    private int _idChampionnat;
    private int _idTutoriel;
    #endregion
    #region VARIABLES DE DONNEES PUBLIQUES
    public int Id {
      get { return this._id; }
      set { this._id = value; }
    }

    public int IdChampionnat {
      get { return this._idChampionnat; }
      set { this._idChampionnat = value; }
    }

    public int IdTutoriel {
      get { return this._idTutoriel; }
      set { this._idTutoriel = value; }
    }
    #endregion

    #region CONSTRUCTEURS
    /// <summary>
    /// A failed conversion is logged rather than thrown, and the ids not yet read stay at 0.
    /// </summary>
    public TutorielChampionnat(SQLiteDataReader r) {
      try {
        this._id = Convert.ToInt32(r["id"]);
        this._idChampionnat = Convert.ToInt32(r["id_championnat"]);
        this._idTutoriel = Convert.ToInt32(r["id_tutoriel"]);
      }
      catch (Exception e) {
        Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
      }
    }
    #endregion
  }
}
