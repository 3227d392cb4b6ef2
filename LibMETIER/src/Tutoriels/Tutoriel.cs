/*
 * Describes one tutorial entry: a page id, a done flag, a minimum date stored as separate day,
 * month and year, trigger, close and association type bytes, an associated element, an order byte
 * and the championships linked to it. Instances come either empty from the default constructor or
 * from one database row. In both cases the championship list starts empty and is filled by the
 * caller.
 */
namespace LibMETIER.Tutoriels {
  using System;
  using System.Collections.Generic;
  using System.Data.SQLite;
  using LibTRANSVERSE.Helper;

  public class Tutoriel {
    #region VARIABLES DE DONNEES PRIVEES
    private int _id;
    private string _idPage;
    private bool _estRealise;
    private byte _dateMinimumJour;
    private byte _dateMinimumMois;
    private short _dateMinimumAnnee;
    private byte _typeDeclenchement;
    private byte _typeFermeture;
    private byte _typeAssociation;
    private string _elementAssocie;
    private byte _ordre;

    private List<TutorielChampionnat> _listeChampionnats;
    #endregion
    #region VARIABLES DE DONNEES PUBLIQUES
    public int Id {
      get { return this._id; }
      set { this._id = value; }
    }

    public string IdPage {
      get { return this._idPage; }
      set { this._idPage = value; }
    }

    public bool EstRealise {
      get { return this._estRealise; }
      set { this._estRealise = value; }
    }

    public byte DateMinimumJour {
      get { return this._dateMinimumJour; }
      set { this._dateMinimumJour = value; }
    }

    public byte DateMinimumMois {
      get { return this._dateMinimumMois; }
      set { this._dateMinimumMois = value; }
    }

    public short DateMinimumAnnee {
      get { return this._dateMinimumAnnee; }
      set { this._dateMinimumAnnee = value; }
    }

    /// <summary>
    /// The date is built only when day, month and year are all positive; otherwise
    /// DateTime.MinValue is returned, which is earlier than any other date. Positive but impossible
    /// parts, such as day 31 with month 2, pass the check, and the DateTime constructor then throws
    /// ArgumentOutOfRangeException to the caller.
    /// </summary>
    public DateTime DateMinimum {
      get {
        if (this._dateMinimumAnnee > 0 && this._dateMinimumMois > 0 && this._dateMinimumJour > 0)
          return new DateTime(this._dateMinimumAnnee, this._dateMinimumMois, this._dateMinimumJour);
        else
          return DateTime.MinValue;
      }
    }

    public byte TypeDeclenchement {
      get { return this._typeDeclenchement; }
      set { this._typeDeclenchement = value; }
    }

    public byte TypeFermeture {
      get { return this._typeFermeture; }
      set { this._typeFermeture = value; }
    }

    public byte TypeAssociation {
      get { return this._typeAssociation; }
      set { this._typeAssociation = value; }
    }

    public string ElementAssocie {
      get { return this._elementAssocie; }
      set { this._elementAssocie = value; }
    }

    public byte Ordre {
      get { return this._ordre; }
      set { this._ordre = value; }
    }

    public List<TutorielChampionnat> ListeChampionnats {
      get { return this._listeChampionnats; }
      set { this._listeChampionnats = value; }
    }
    #endregion

    #region CONSTRUCTEURS
    public Tutoriel() {
      this._listeChampionnats = new List<TutorielChampionnat>();
    }

    /// <summary>
    /// A failed conversion is logged and stops the load. Because ListeChampionnats is created last,
    /// it then stays null, unlike with the default constructor.
    /// </summary>
    public Tutoriel(SQLiteDataReader r) {
      try {
        this._id = Convert.ToInt32(r["id"]);
        this._idPage = Convert.ToString(r["id_page"]);
        this._estRealise = Convert.ToBoolean(r["is_realized"]);
        this._dateMinimumJour = Convert.ToByte(r["date_minimum_day"]);
        this._dateMinimumMois = Convert.ToByte(r["date_minimum_month"]);
        this._dateMinimumAnnee = Convert.ToInt16(r["date_minimum_year"]);
        this._typeDeclenchement = Convert.ToByte(r["type_trigger"]);
        this._typeFermeture = Convert.ToByte(r["type_close"]);
        this._typeAssociation = Convert.ToByte(r["type_association"]);
        this._elementAssocie = Convert.ToString(r["element_associe"]);
        this._ordre = Convert.ToByte(r["order"]);

        this._listeChampionnats = new List<TutorielChampionnat>();
      }
      catch (Exception e) {
        Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
      }
    }
    #endregion
  }
}
