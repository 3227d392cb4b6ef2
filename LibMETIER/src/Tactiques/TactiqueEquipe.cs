/*
 * Holds one team's tactic settings: four percentages, a stop-fast-breaks flag, a screen-changes
 * string, a formation byte, a possession-length byte and a list of per-player tactics. The id
 * constructor gives defaults, and the reader constructor loads one database row. In both, the
 * player list starts empty and is filled through IndividualTactics, which has no setter.
 */
namespace LibMETIER.Tactiques {
  using System;
  using System.Collections.Generic;
  using System.Data.SQLite;
  using LibTRANSVERSE.Helper;

  public class TactiqueEquipe {
    #region PRIVATE VARIABLES
    private int _idEquipe;
    private List<TactiqueJoueur> _individualTactics;

    private bool _stopFastBreaks;
    private float _percentage2pts;
    private float _percentage3pts;
    private float _percentageInside;
    private float _percentageDrive;
    private string _changesOnScreens;
    private byte _typeFormation;
    private byte _dureePossession;
    #endregion

    #region CONSTRUCTORS
    /// <summary>
    /// Defaults: all four percentages at 100, fast breaks not stopped, formation and possession
    /// length at 0, and an empty screen-changes string.
    /// </summary>
    public TactiqueEquipe(int id_equipe) {
      this._idEquipe = id_equipe;
      this._individualTactics = new List<TactiqueJoueur>();
      this._stopFastBreaks = false;
      this._percentage2pts = 100;
      this._percentage3pts = 100;
      this._percentageDrive = 100;
      this._percentageInside = 100;
      this._dureePossession = 0;
      this._typeFormation = 0;
      this._changesOnScreens = string.Empty;
    }

    /// <summary>
    /// A failed conversion is logged and stops the load, so later fields keep their type defaults.
    /// If the id itself fails, the player list is never created and stays null. Byte columns above
    /// 255 throw OverflowException and stop the load at that point.
    /// </summary>
    public TactiqueEquipe(SQLiteDataReader r) {
      try {
        this._idEquipe = Convert.ToInt32(r["id_equipe"]);
        this._individualTactics = new List<TactiqueJoueur>();
        this._stopFastBreaks = Convert.ToBoolean(r["stop_fastbreaks"]);
        this._percentage2pts = Convert.ToSingle(r["percentage_2pts"]);
        this._percentage3pts = Convert.ToSingle(r["percentage_3pts"]);
        this._percentageDrive = Convert.ToSingle(r["percentage_drive"]);
        // PercentageInside is filled from the "percentage_inside" column.
        this._percentageInside = Convert.ToSingle(r["percentage_inside"]);
        this._changesOnScreens = Convert.ToString(r["changes_on_screens"]);
        this._typeFormation = Convert.ToByte(r["type_formation"]);
        this._dureePossession = Convert.ToByte(r["duree_possession"]);
      }
      catch (Exception e) {
        Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
      }
    }
    #endregion

    /// <summary>
    /// Returns the stored string unchanged, the same value as the ChangesOnScreens getter.
    /// </summary>
    public string ChangesOnScreensToString() {
      return this._changesOnScreens;
    }
    #region ACCESSORS
    public int IdEquipe {
      get { return this._idEquipe; }
    }

    /// <summary>
    /// Returns the live list, so callers add per-player tactics to it directly.
    /// </summary>
    public List<TactiqueJoueur> IndividualTactics {
      get { return this._individualTactics; }
    }

    public bool StopFastBreaks {
      get { return this._stopFastBreaks; }
      set { this._stopFastBreaks = value; }
    }

    public float Percentage2pts {
      get { return this._percentage2pts; }
      set { this._percentage2pts = value; }
    }

    public float Percentage3pts {
      get { return this._percentage3pts; }
      set { this._percentage3pts = value; }
    }

    public float PercentageDrive {
      get { return this._percentageDrive; }
      set { this._percentageDrive = value; }
    }

    public float PercentageInside {
      get { return this._percentageInside; }
      set { this._percentageInside = value; }
    }

    public string ChangesOnScreens {
      get { return this._changesOnScreens; }
      set { this._changesOnScreens = value; }
    }

    public byte DureePossession {
      get { return this._dureePossession; }
      set { this._dureePossession = value; }
    }

    public byte TypeFormation {
      get { return this._typeFormation; }
      set { this._typeFormation = value; }
    }
    #endregion
  }
}
