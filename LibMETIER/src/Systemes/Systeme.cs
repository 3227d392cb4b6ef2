/*
 * Describes one play: its header settings from a database row, the per-player objective lists in
 * ListeSequencesSysteme, and how the play ends. AjouterObjectifToJoueur and SupprimerLastObjectif
 * keep JoueurQuiTire and TypeDeFinDuSysteme in step with the last Tir or Penetration added or
 * removed. After the objectives are loaded, FinaliserLeChargementDuSysteme must run to fill the
 * passer slot and the base duration, which are XmlIgnore and so are not restored from XML. Most
 * methods catch their own exceptions and report them to Monitoring instead of throwing.
 */
namespace LibMETIER.Systemes {
  using System;
  using System.Data.SQLite;
  using System.IO;
  using System.Threading;
  using System.Xml.Serialization;

  using LibCONSTANTES.Systemes;
  using LibMETIER.Matchs;
  using LibMETIER.Systemes.ElementsSystemes;
  using LibMETIER.Systemes.ElementsSystemes.Attaque;
  using LibTRANSVERSE.Classes;
  using LibTRANSVERSE.Helper;

  [Serializable]
  [XmlRoot("Systeme", Namespace = "BPM2014_METIER.Systemes", IsNullable = false)]
  public class Systeme {
    // TypeDeDefense : les valeurs suivent EquipeMatchJoue.TypeDefense (0 à 5) ; TIRER est la fin "tir à 3 points".
    public const int CONSTANTE_SYSTEME_HTY = 0, CONSTANTE_SYSTEME_FIFTY_ONE = 1, CONSTANTE_SYSTEME_CHALLENGE = 2,
      CONSTANTE_SYSTEME_BLITZ = 3, CONSTANTE_SYSTEME_MAN_TO_MAN = 4, CONSTANTE_SYSTEME_ZONE = 5, CONSTANTE_SYSTEME_TIRER = 0;
    // Zones as their own TypeDeDefense() gives them and as the play editor lists them (0 and 1 are man-to-man).
    public enum TYPE_DEFENSE_ZONE { ZONE_2_3 = 2, ZONE_3_2 = 3, ZONE_1_3_1 = 4, ZONE_PRESSION = 5 }

    public int TypeDeDefense;
    public int FormationDepart;
    public int IdSysteme;
    public int Protection;
    /// <summary>
    /// Player slot from 1 to 5 that ends the play with a Tir or Penetration. 0 means there is none,
    /// and ChercherLePasseurDecisif then does nothing.
    /// </summary>
    public int JoueurQuiTire;
    /// <summary>
    /// 0 is a Tir from a spot Ligne3pts counts as three-point, 1 is any other Tir, 2 is a
    /// Penetration and 3 is a Tir from a spot counted as inside. SupprimerLastObjectif sets -1 when
    /// the ending objective is removed.
    /// </summary>
    public int TypeDeFinDuSysteme;

    /// <summary>
    /// Slot of the player whose pass the shooter last received. It stays 0 when none is found and
    /// is rebuilt after each load.
    /// </summary>
    [XmlIgnore]
    public int PosteDuPasseur;

    /// <summary>
    /// Play length in ticks, taken as the longest of the five players' routes.
    /// </summary>
    [XmlIgnore]
    public int DureeSystemeBaseEnTicks;

    /// <summary>
    /// Public parameterless constructor, which XmlSerializer requires; the play starts with five
    /// empty objective lists.
    /// </summary>
    public Systeme() {
      this.ListeSequencesSysteme = new SequenceSysteme();
    }

    /// <summary>
    /// Reads only the header columns; the objective lists stay empty for the caller to fill. A
    /// failed conversion is logged, and the fields after it keep their defaults, while
    /// ListeSequencesSysteme already exists because it is set first.
    /// </summary>
    public Systeme(SQLiteDataReader r) {
      try {
        this.ListeSequencesSysteme = new SequenceSysteme();
        this.IdSysteme = Convert.ToInt32(r["id"]);
        this.Nom = Convert.ToString(r["nom"]);
        this.FormationDepart = Convert.ToInt32(r["formation_depart"]);
        this.TypeDeDefense = Convert.ToInt32(r["defense"]);
        this.TypeDeFinDuSysteme = Convert.ToInt32(r["type"]);
        this.Protection = Convert.ToInt32(r["protection"]);
      }
      catch (Exception e) {
        Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
      }
    }

    /// <summary>
    /// Order matters: the passer search walks the shooter's list, and the duration walks every
    /// list, so both need the objectives in place first.
    /// </summary>
    public void FinaliserLeChargementDuSysteme() {

      this.ChercherLePasseurDecisif();
      this.DureeSystemeBaseEnTicks = this.GetDureeSystemeBase();
    }

    [XmlElement("ls")]
    public SequenceSysteme ListeSequencesSysteme { get; set; }

    public string Nom { get; set; }

    [XmlIgnore]
    public string NomFichier { get; set; }

    /// <summary>
    /// Waits in 0.5 s steps, with no limit, until the file is no longer locked, then writes Nom +
    /// ".xml" where RechercherSystemeFromXML reads it (the main folder if it is there, else the custom
    /// folder), overwriting it. If Serialize throws, the writer is never closed.
    /// </summary>
    public void SaveToXML() {
      try {
        // The custom folder is used whenever the file is missing from the main folder, so a play
        // saved for the first time is created in the custom folder.
        string chemin = Path.Combine(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL, this.Nom + ".xml");
        if (!File.Exists(chemin)) chemin = Path.Combine(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM, this.Nom + ".xml");
        while (Files.IsFileLocked(new FileInfo(chemin)))
          Thread.Sleep(TimeSpan.FromSeconds(0.5));

        XmlSerializer serializer = new XmlSerializer(typeof(Systeme));
        TextWriter w = new StreamWriter(chemin);
        serializer.Serialize(w, this);
        w.Flush();
        w.Close();
      } 
      catch (Exception e) {
        Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SaveToXML"));
      }
    }

    /// <summary>
    /// Retourne le système sérialisé en XML en fichier string
    /// </summary>
    public string GetXML() {
      // Stays empty if serialization throws, so the caller gets an empty string instead of an
      // exception.
      string txXML = string.Empty;

      try {
        // Waits in 0.5 s steps, with no limit, while the play's file in the custom folder is
        // locked; the main folder is not checked.
        while (Files.IsFileLocked(new FileInfo(Path.Combine(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM, this.Nom + ".xml"))))
          Thread.Sleep(TimeSpan.FromSeconds(0.5));

        XmlSerializer serializer = new XmlSerializer(typeof(Systeme));
        using (StringWriter textWriter = new StringWriter()) {
          serializer.Serialize(textWriter, this);
          txXML = textWriter.ToString();
        }
      }
      catch (Exception e) {
        Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetXML"));
      }

      return txXML;
    }

    /// <summary>
    /// Player slots 1 to 5 are timed, and slot 0 stays 0. The maximum starts from slot 1, so a play
    /// whose routes all take 0 gives 0. Example: routes of 40, 120, 0, 75 and 90 ticks give 120.
    /// </summary>
    private int GetDureeSystemeBase() {
      try {
        int[] tabTempsParJoueurEnTicks = new int[6];

        for (int i = 1; i < 6; i++)
          tabTempsParJoueurEnTicks[i] = this.GetDureeSystemeBaseFromJoueur(i);

        int maxTemps = tabTempsParJoueurEnTicks[1];
        for (int i = 0; i < 6; i++) {
          if (tabTempsParJoueurEnTicks[i] > maxTemps)
            maxTemps = tabTempsParJoueurEnTicks[i];
        }
        return maxTemps;
      }
      catch (Exception e) {
        Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetDureeSystemeBase"));
        return 0;
      }
    }

    /// <summary>
    /// Each element is timed from the position reached by the previous objective, and the first one
    /// from its own target. Example: for objectives A, B and C, A is timed from A's target, B from
    /// A's and C from B's. An empty list gives 0. Slot 0 holds a null list, so it throws inside the
    /// try and also gives 0 once logged.
    /// </summary>
    public int GetDureeSystemeBaseFromJoueur(int _joueur) {
      int DureeTotaleEnTicks = 0;

      try {
        if (this.ListeSequencesSysteme.ObjectifsJoueurs[_joueur].Count > 0) {
          Position position = this.ListeSequencesSysteme.ObjectifsJoueurs[_joueur][0].PositionAAtteindre;
          for (int cpt = 0; cpt < this.ListeSequencesSysteme.ObjectifsJoueurs[_joueur].Count; cpt++) {
            DureeTotaleEnTicks += this.ListeSequencesSysteme.ObjectifsJoueurs[_joueur][cpt].ElementDESystemeAAccomplir.DureeElementEnTicks(position);
            position = this.ListeSequencesSysteme.ObjectifsJoueurs[_joueur][cpt].PositionAAtteindre;
          }
        }
      }
      catch (Exception e) {
        Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetDureeSystemeBaseFromJoueur"));
      }

      return DureeTotaleEnTicks;
    }

    /// <summary>
    /// Unlike most methods here, this one has no guard: slot 0 or an empty list throws to the
    /// caller.
    /// </summary>
    public ObjectifARealiser GetFirstObjectif(int _joueur) {
      return this.ListeSequencesSysteme.ObjectifsJoueurs[_joueur][0];
    }

    /// <summary>
    /// Slot 0 returns null, which CalculerTypeDeFin uses to mean there is no shooter. For other
    /// slots, an empty list throws ArgumentOutOfRangeException to the caller.
    /// </summary>
    public ObjectifARealiser GetLastObjectif(int _joueur) {
      if (_joueur == 0)
        return null;
      else
        return (this.ListeSequencesSysteme.ObjectifsJoueurs[_joueur][this.ListeSequencesSysteme.ObjectifsJoueurs[_joueur].Count - 1]);
    }

    /// <summary>
    /// The first objective is never removed, so a list of one or zero objectives is left as it is.
    /// If the removed objective is a Tir or Penetration, the play loses its ending, whichever
    /// player it belonged to.
    /// </summary>
    public void SupprimerLastObjectif(int _joueur) {
      try {
        if (this.ListeSequencesSysteme.ObjectifsJoueurs[_joueur].Count > 1) {
          int atester = this.ListeSequencesSysteme.ObjectifsJoueurs[_joueur].Count - 1;
          if (this.ListeSequencesSysteme.ObjectifsJoueurs[_joueur].Count > 1) {
            ObjectifARealiser objectifARealiser = this.ListeSequencesSysteme.ObjectifsJoueurs[_joueur][this.ListeSequencesSysteme.ObjectifsJoueurs[_joueur].Count - 1];
            if (objectifARealiser.ElementDESystemeAAccomplir is Tir || objectifARealiser.ElementDESystemeAAccomplir is Penetration) {
              this.JoueurQuiTire = 0;
              this.TypeDeFinDuSysteme = -1;
            }
            this.ListeSequencesSysteme.ObjectifsJoueurs[_joueur].RemoveAt(atester = this.ListeSequencesSysteme.ObjectifsJoueurs[_joueur].Count - 1);
          }
        }
      }
      catch (Exception e) {
        Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerLastObjectif"));
      }
    }

    /// <summary>
    /// Appends the objective. If it is a Tir or Penetration, this player becomes the shooter and
    /// the ending is set: 2 for a Penetration, and for a Tir 0, 3 or 1 depending on where Ligne3pts
    /// places its target. A later shot by any player replaces the earlier shooter and ending.
    /// </summary>
    public void AjouterObjectifToJoueur(int JoueurChoisi, ObjectifARealiser objectifARealiser) {
      try {
        this.ListeSequencesSysteme.ObjectifsJoueurs[JoueurChoisi].Add(objectifARealiser);

        if (objectifARealiser.ElementDESystemeAAccomplir is Tir || objectifARealiser.ElementDESystemeAAccomplir is Penetration) {
          this.JoueurQuiTire = JoueurChoisi;
          this.TypeDeFinDuSysteme = 1;

          if (objectifARealiser.ElementDESystemeAAccomplir is Penetration)
            this.TypeDeFinDuSysteme = 2;
          else {
            Tir tir = (Tir)objectifARealiser.ElementDESystemeAAccomplir;
            if (Ligne3pts.IsTirA3pts(objectifARealiser.PositionAAtteindre, false))
              this.TypeDeFinDuSysteme = 0;
            else if (Ligne3pts.IsTirInterieur(objectifARealiser.PositionAAtteindre, false))
              this.TypeDeFinDuSysteme = 3;
          }
        }
      }
      catch (Exception e) {
        Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterObjectifToJoueur"));
      }
    }

    /// <summary>
    /// Walks the shooter's list from last to first and takes the sender of the latest
    /// ReceptionPasse; setting atester to -1 ends the loop. The loop runs only while PosteDuPasseur
    /// is 0, so a passer found earlier is never replaced.
    /// </summary>
    public void ChercherLePasseurDecisif() {
      try {
        if (this.JoueurQuiTire > 0) {
          for (int atester = this.ListeSequencesSysteme.ObjectifsJoueurs[this.JoueurQuiTire].Count - 1; atester >= 0 && this.PosteDuPasseur == 0; atester--) {
            if (this.ListeSequencesSysteme.ObjectifsJoueurs[this.JoueurQuiTire][atester].ElementDESystemeAAccomplir is ReceptionPasse) {
              this.PosteDuPasseur = ((ReceptionPasse)this.ListeSequencesSysteme.ObjectifsJoueurs[this.JoueurQuiTire][atester].ElementDESystemeAAccomplir).ExpediteurPasse;
              atester = -1;
            }
          }
        }
      }
      catch (Exception e) {
        Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChercherLePasseurDecisif"));
      }
    }

    /// <summary>
    /// For endings 0, 1 and 3, re-judges the shooter's last objective whatever its element type,
    /// giving 0, 3 or the fallback 1. Ending 2 and ending -1 stay unchanged. With no shooter,
    /// GetLastObjectif(0) returns null and nothing changes, while an empty shooter list throws and
    /// is logged.
    /// </summary>
    public void CalculerTypeDeFin() {
      try {
        switch (this.TypeDeFinDuSysteme) {
          case 2:// Penetration est deja definie comme terminaison
            break;
          case 0:
          case 1:
          case 3:
            ObjectifARealiser obj = this.GetLastObjectif(this.JoueurQuiTire);
            if (obj != null) {
              if (Ligne3pts.IsTirA3pts(obj.PositionAAtteindre, false))
                this.TypeDeFinDuSysteme = 0;
              else if (Ligne3pts.IsTirInterieur(obj.PositionAAtteindre, false))
                this.TypeDeFinDuSysteme = 3;
              else
                this.TypeDeFinDuSysteme = 1;
            }
            break;
        }
      }
      catch (Exception e) {
        Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerTypeDeFin"));
      }
    }
  }
}
