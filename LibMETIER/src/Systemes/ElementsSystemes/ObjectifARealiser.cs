namespace LibMETIER.Systemes.ElementsSystemes {
  using System;
  using System.Xml;
  using System.Xml.Serialization;

  using LibTRANSVERSE.Classes;
  using LibTRANSVERSE.Helper;

  /// <summary>
  /// One step of a player's route: an action to perform and a position to reach. The XML names are
  /// part of the saved format.
  /// </summary>
  [Serializable]
  [XmlRoot("Ac", Namespace = "ns", IsNullable = false)]
  public class ObjectifARealiser : ICloneable {
    #region CONSTRUCTEURS SUR LE PRINCIPE DU CLONAGE
    public ObjectifARealiser() {
      this.EstAtteint = false;
    }

    /// <summary>
    /// Crée simple clone de l'objet passé en paramètre.
    /// </summary>
    /// <param name="objectif"> L'objet à cloner</param>
    public ObjectifARealiser(ObjectifARealiser objectif) {
      if (objectif != null) {
        this.EstAtteint = objectif.EstAtteint;
        this.ElementDESystemeAAccomplir = objectif.ElementDESystemeAAccomplir;
        this.PositionAAtteindre = objectif.PositionAAtteindre;
      }
      else {
        throw new ArgumentNullException("objectif");
      }
    }
    #endregion

    #region ATTRIBUTS
    /// <summary>
    /// Element de système à accomplir.
    /// </summary>
    [XmlElement("edsaa178")]
    public FondamentalBasket ElementDESystemeAAccomplir;

    /// <summary>
    /// Position à atteindre pour remplir l'objectif.
    /// </summary>
    [XmlElement("paa123")]
    public Position PositionAAtteindre { get; set; }
    #endregion

    #region PROPRIÉTÉS
    /// <summary>
    /// L'objectif est-il atteint ?
    /// </summary>
    [XmlElement("ea159")]
    public bool EstAtteint;

    #endregion

    #region MÉTHODES
    #region CLONAGE D'OBJECTIF
    /// <summary>
    /// Crée un clone de l'objet en paramètre. Les propriétés ElementDESystemeAAccomplir sont clonés.
    /// </summary>
    /// <param name="objectif">Objet à cloner</param>
    /// <returns>Le clone</returns>
    public static ObjectifARealiser GetCopyObjectif(ObjectifARealiser objectif) {
      // Shallow copy followed by a clone of the element, so the element is not shared, while
      // PositionAAtteindre remains shared. A null argument or a null element throws.
      ObjectifARealiser result = (ObjectifARealiser)objectif.Clone();
      result.ElementDESystemeAAccomplir = result.ElementDESystemeAAccomplir.Clone();
      return result;
    }

    /// <summary>
    /// Crée un clone superficiel de l'instance courante
    /// </summary>
    /// <returns>Le clone superficiel</returns>
    public object Clone() {
      return this.MemberwiseClone();
    }
    #endregion
    #endregion
  }
}
