/*
 * Holds one player's tactic settings within a team: a pressing value, an offensive-rebound byte
 * and four permission flags for 2-point shots, 3-point shots, inside shots and drives. One
 * constructor builds defaults from the two ids, and the other loads a database row. The ids cannot
 * be changed afterwards.
 */
namespace LibMETIER.Tactiques {
  using System;
  using System.Data.SQLite;
  using LibTRANSVERSE.Helper;

  public class TactiqueJoueur {
    #region PRIVATE VARIABLES
    private int _idJoueur;
    private int _idEquipe;

    private float _pressing;
    private byte _offensiveRebound;
    private bool _authorization3pts;
    private bool _authorization2pts;
    private bool _authorizationTirInterieur;
    private bool _authorizationDrive;

    #endregion

    #region CONSTRUCTORS
    /// <summary>
    /// Defaults: pressing at 75, offensive rebound at 0 and all four permissions granted.
    /// </summary>
    public TactiqueJoueur(int id_joueur, int id_equipe) {
      this._idJoueur = id_joueur;
      this._idEquipe = id_equipe;
      this._pressing = 75;
      this._offensiveRebound = 0;
      this._authorization2pts = true;
      this._authorization3pts = true;
      this._authorizationDrive = true;
      this._authorizationTirInterieur = true;
    }

    /// <summary>
    /// A failed conversion is logged and leaves that field and all later ones at their type
    /// defaults, so the caller gets a partly loaded object rather than an exception.
    /// offensive_rebound must fit in a byte, 0 to 255.
    /// </summary>
    public TactiqueJoueur(SQLiteDataReader r) {
      try {
        this._idJoueur = Convert.ToInt32(r["id_joueur"]);
        this._idEquipe = Convert.ToInt32(r["id_equipe"]);
        this._pressing = Convert.ToSingle(r["pressing"]);
        this._offensiveRebound = Convert.ToByte(r["offensive_rebound"]);
        this._authorization2pts = Convert.ToBoolean(r["authorization_2pts"]);
        this._authorization3pts = Convert.ToBoolean(r["authorization_3pts"]);
        this._authorizationDrive = Convert.ToBoolean(r["authorization_drive"]);
        this._authorizationTirInterieur = Convert.ToBoolean(r["authorization_inside"]);
      }
      catch (Exception e) {
        Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
      }
    }
    #endregion

    #region ACCESSORS
    public int IdJoueur {
      get { return this._idJoueur; }
    }

    public int IdEquipe {
      get { return this._idEquipe; }
    }

    /// <summary>
    /// Exposes the value read from the pressing column.
    /// </summary>
    public float DefensivePressing {
      get { return this._pressing; }
      set { this._pressing = value; }
    }

    public byte OffensiveRebound {
      get { return this._offensiveRebound; }
      set { this._offensiveRebound = value; }
    }

    public bool Authorization2pts {
      get { return this._authorization2pts; }
      set { this._authorization2pts = value; }
    }

    public bool Authorization3pts {
      get { return this._authorization3pts; }
      set { this._authorization3pts = value; }
    }

    public bool AuthorizationDrive {
      get { return this._authorizationDrive; }
      set { this._authorizationDrive = value; }
    }

    /// <summary>
    /// Exposes the value read from the authorization_inside column.
    /// </summary>
    public bool AuthorizationInside {
      get { return this._authorizationTirInterieur; }
      set { this._authorizationTirInterieur = value; }
    }
    #endregion
  }
}
