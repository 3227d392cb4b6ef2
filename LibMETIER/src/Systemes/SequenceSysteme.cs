/*
 * Holds one play's objectives as five per-player lists, each serialized under its own XML element,
 * plus a flag saying whether the sequence has been carried out. ObjectifsJoueurs exposes the five
 * lists as one array indexed by player slot, which Systeme uses to read, append and remove
 * objectives.
 */
namespace LibMETIER.Systemes {
  using System;
  using System.Collections.Generic;
  using System.Xml.Serialization;

  using LibMETIER.Systemes.ElementsSystemes;

  [Serializable]
  [XmlRoot("SequenceSysteme", Namespace = "BPM2014_METIER.Systemes", IsNullable = false)]
  public class SequenceSysteme {
    public SequenceSysteme() {
      this.ObjectifC = new List<ObjectifARealiser>();
      this.ObjectifPF = new List<ObjectifARealiser>();
      this.ObjectifPG = new List<ObjectifARealiser>();
      this.ObjectifSF = new List<ObjectifARealiser>();
      this.ObjectifSG = new List<ObjectifARealiser>();
      this.SequenceEffectuee = false;
    }

    #region PROPRIETES
    [XmlElement("o987")]
    public List<ObjectifARealiser> ObjectifSG { get; set; }

    [XmlElement("o986")]
    public List<ObjectifARealiser> ObjectifPG { get; set; }

    [XmlElement("o985")]
    public List<ObjectifARealiser> ObjectifSF { get; set; }

    [XmlElement("o984")]
    public List<ObjectifARealiser> ObjectifPF { get; set; }

    [XmlElement("o983")]
    public List<ObjectifARealiser> ObjectifC { get; set; }

    [XmlElement("se12345")]
    public bool SequenceEffectuee { get; set; }
    #endregion

    /// <summary>
    /// Builds a new six-slot array on each read. Slot 0 is null, then slots 1 to 5 are PG, SG, SF,
    /// PF and C. The slots hold the same list objects, so adding or removing through the array
    /// changes the sequence itself.
    /// </summary>
    public List<ObjectifARealiser>[] ObjectifsJoueurs {
      get {
        return new List<ObjectifARealiser>[6] { 
          null, 
          this.ObjectifPG, this.ObjectifSG, this.ObjectifSF, this.ObjectifPF, this.ObjectifC
        };
      }
    }
  }
}
