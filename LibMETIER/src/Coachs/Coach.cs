/*
 * Models a coach as a Personne with nine graded attributes, renown, retirement flag, club and
 * national team ids, two contracts and a list of spoken languages. The database constructor reads
 * one coach row, then runs two follow-up queries on the same connection to fill the language list
 * and the affinities. The other constructors build a default coach or copy a coach's skills under
 * a new identity. Numeric type codes 0–8 let callers read or write any graded attribute. Moyenne
 * and Valeur derive scores from those attributes, and the contracts are marked NonSerialized so
 * they are left out when the object is serialized.
 */
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibMETIER.Competitions;
using LibMETIER.Contrats;
using LibMETIER.Geographie;
using LibMETIER.Humains.Affinites;
using LibLOCA;

namespace LibMETIER.Coachs
{
  /// <summary>
  /// 
  /// </summary>
  [Serializable]
  public class Coach : Humains.Personne
  {
    /// <summary>
    /// The single member takes its value from a shared constant, so comparisons against Retraite
    /// line up with the rest of the constants library.
    /// </summary>
    public enum RetraiteEnum : byte { PasALaRetraite = LibCONSTANTES.Humains.Retraites_CONSTANTES.NON_RETRAITE }

    #region ATTRIBUTS 

    /// <summary>
    /// Id de l'entraineur
    /// </summary>
    private int id_coach;

    /// <summary>
    /// Tyoe de jeu de base
    /// </summary>
    private byte type_jeu;

    /// <summary>
    /// Gestion des joueurs (de 1 a 20)
    /// </summary>
    private double attribut_gestion_joueur;

    /// <summary>
    /// Formation des joueurs (de 1 a 20)
    /// </summary>
    private double attribut_formation;

    /// <summary>
    /// Experience (de 1 a 20)
    /// </summary>
    private double attribut_experience;

    /// <summary>
    /// Tactique generale (de 1 a 20)
    /// </summary>
    private double attribut_tactique;

    /// <summary>
    /// Entrainement des joueurs (de 1 a 20)
    /// </summary>
    private double attribut_entrainement;

    /// <summary>
    /// Sang-froid (de 1 a 20)
    /// </summary>
    private double attribut_sang_froid;

    /// <summary>
    /// Sincérité envers la direction (de 1 à 20)
    /// </summary>
    private double attribut_sincerite;

    /// <summary>
    /// Gestion des arbitres (de 1 à 20)
    /// </summary>
    private double attribut_gestion_arbitre;

    /// <summary>
    /// Patience avec les joueurs et avec les résultats (de 1 à 20)
    /// </summary>
    private double attribut_patience;

    /// <summary>
    /// Attribut s'il est controlé par le user ?
    /// </summary>
    private byte attribut_controle_user;

    #region ATTRIBUS EQUIPE / REPRESENTATIF

    /// <summary>
    /// Identifiant de l'équipe
    /// </summary>
    private int _equipeId;

    /// <summary>
    /// Identifiant de l'équipe  representative
    /// </summary>
    private int _equipeNationaleId;

    /// <summary>
    /// Contrat 
    /// </summary>
    [NonSerialized]
    private ContratCoachClub _contratClub;

    /// <summary>
    /// Contrat 
    /// </summary>
    [NonSerialized]
    private ContratCoachInternational _contratInternational;

    #endregion

    /// <summary>
    /// Renommée (nombre d'étoiles)
    /// </summary>
    private float renommmee;

    /// <summary>
    /// 1: TRUE; 0 : FALSE
    /// </summary>
    private byte _retraite;

    /// <summary>
    /// Assoc des langues parlées lors des interviews
    /// </summary>
    [NonSerialized] private List<LangueDeLHumain> _languesParlees;
    
    #endregion

    #region FONCTIONS

    /// <summary>
    /// 
    /// </summary>
    public Coach(SQLiteDataReader r, SQLiteConnection connev, DateTime date_actuelle, bool isDatabaseCrypted) : base (r, date_actuelle)
    {
      // Every failure in the body below is logged at the catch and swallowed, so the caller still
      // receives an object. Fields read after the failing line keep their defaults; a failure
      // before the language query leaves _languesParlees null.
      try
      {
        this.id_coach = Convert.ToInt32(r["id_coach"]);

        // The type_jeu and attribut_controle_user reads each have their own try, so a missing or
        // unconvertible value in either column gives 0 instead of abandoning the rest of the load.
        try
        {
          this.type_jeu = Convert.ToByte(r["type_jeu"]);
        }
        catch
        {
          this.type_jeu = (byte)0;
        }

        try
        {
          this.attribut_controle_user = Convert.ToByte(r["attribut_controle_user"]);
        }
        catch
        {
          this.attribut_controle_user = (byte)0;
        }

        // From here on a failed read jumps straight to the outer catch, with no per-column
        // default.
        this._equipeId = Convert.ToInt32(r["equipe_id"]);
        EquipeNationaleId = Convert.ToInt32(r["equipe_nationale_id"]);
        // Values are read as float and widened to double. They are written to the fields directly,
        // so the 1–20 clamp in the property setters is not applied to database values.
        this.attribut_gestion_joueur = Convert.ToSingle(r["attribut_gestion_joueur"]);
        this.attribut_formation = Convert.ToSingle(r["attribut_formation"]);
        this.attribut_experience = Convert.ToSingle(r["attribut_experience"]);
        this.attribut_tactique = Convert.ToSingle(r["attribut_tactique"]);
        this.attribut_entrainement = Convert.ToSingle(r["attribut_entrainement"]);
        this.attribut_sincerite = Convert.ToSingle(r["attribut_sincerite"]);
        this.attribut_gestion_arbitre = Convert.ToSingle(r["attribut_gestion_arbitre"]);
        this.attribut_patience = Convert.ToSingle(r["attribut_patience"]);
        this.attribut_sang_froid = Convert.ToSingle(r["attribut_sang_froid"]);
        // The column is spelled renomee. As with the attributes, the field is set directly, so the
        // 0–100 clamp of Renomee does not apply here.
        this.renommmee = Convert.ToSingle(r["renomee"]);
        this._retraite = Convert.ToByte(r["retraite"]);

        // Nom and Prenom were already filled by the base constructor from the same reader; when
        // the flag is set, both are replaced by the result of String_Utils.DecompressString.
        if (isDatabaseCrypted)
        {
          // on deCrypte les noms et prenoms 
          Nom = String_Utils.DecompressString(Nom);
          Prenom = String_Utils.DecompressString(Prenom);
        }

        // On recupere les langues parlée
        _languesParlees = new List<LangueDeLHumain>();
        // Lecture de la database
        using (SQLiteCommand commandLPSelect = new SQLiteCommand("SELECT * FROM DYN_coach_langue WHERE id_coach=@id_coach", connev))
        {
          // IdCoach was set from the row at the start of the constructor, which is why the id must
          // be read before this query runs.
          commandLPSelect.Parameters.AddWithValue("@id_coach", this.IdCoach);
          // Recup du résultat
          using (SQLiteDataReader readerLP = commandLPSelect.ExecuteReader())
          {
            // on parcour le résultat
            while (readerLP.Read())
            {
              // Création d'un object
              _languesParlees.Add(new LangueDuCoach(readerLP));
            }
            readerLP.Close();
          }
        }

        // Les affinités de l'entraineur
        ListeDAffinites = new List<Affinite>();

        // Select
        using (SQLiteCommand command = new SQLiteCommand(
          "SELECT * FROM DYN_affinite WHERE id_entite_qui_aime=@id_coach" +
          " AND type_entite_qui_aime=" + (byte)AffiniteEntiteType.Humain,
          connev))
        {
          // Only the id is a parameter; the entity-type filter is the Humain enum value written
          // into the SQL as a number, so only affinities where this coach is the one who likes are
          // loaded.
          command.Parameters.AddWithValue("@id_coach", IdCoach);
          // Execution
          using (SQLiteDataReader reader = command.ExecuteReader())
          {
            // Boucle de lecture
            while (reader.Read())
            {
              // Affinite.RetournerUneInstanceDAffinite builds the instance for each row from the
              // reader's current position.
              ListeDAffinites.Add(Affinite.RetournerUneInstanceDAffinite(reader));
            }
            reader.Close();
          }
        }
      }
      catch (Exception ex)
      {
        // The log entry names the runtime type and the constructor, so a failed load shows up only
        // in monitoring and not to the caller.
        Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
      }
    }

    /// <summary>
    /// Constructeur, demande au constructeur parent de construire la personne
    /// </summary>
    public Coach() : base()
    {
      // A default coach has an empty first name, the localized STAFF_ENTRAINEUR label as last name
      // and every graded attribute at the minimum of 1. Type of play, user control, renown,
      // retirement and team ids stay at 0, and ListeDAffinites is not set.
      this.Prenom = "";
      this.Nom = Localisation.GetStringFromResources("STAFF_ENTRAINEUR");
      this.attribut_tactique = 1;
      this.attribut_entrainement = 1;
      this.attribut_experience = 1;
      this.attribut_formation = 1;
      this.attribut_gestion_joueur = 1;
      this.attribut_sang_froid = 1;
      this.attribut_sincerite = 1;
      this.attribut_gestion_arbitre = 1;
      this.attribut_patience = 1;
      _languesParlees = new List<LangueDeLHumain>();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="nationalite"></param>
    public Coach(int nationalite) : base(nationalite)
    {
      // Same defaults as the parameterless constructor; only the nationality is passed on to the
      // base.
      this.Prenom = "";
      this.Nom = Localisation.GetStringFromResources("STAFF_ENTRAINEUR");
      this.attribut_tactique = 1;
      this.attribut_entrainement = 1;
      this.attribut_experience = 1;
      this.attribut_formation = 1;
      this.attribut_gestion_joueur = 1;
      this.attribut_sang_froid = 1;
      this.attribut_sincerite = 1;
      this.attribut_gestion_arbitre = 1;
      this.attribut_patience = 1;
      _languesParlees = new List<LangueDeLHumain>();
    }

    /// <summary>
    /// Constructeur via l'entraineur d'un ancien entraineur
    /// </summary>
    /// <param name="c"></param>
    /// <param name="nom"></param>
    /// <param name="prenom"></param>
    /// <param name="date_naissance"></param>
    /// <param name="age"></param>
    /// <param name="id_equipe"></param>
    /// <param name="id_equipe_nationale"></param>
    public Coach(Coach c, string nom, string prenom, DateTime date_naissance, byte age, int id_equipe, int id_equipe_nationale)
        : base(nom, 
              prenom, 
              Convert.ToByte(date_naissance.Day), 
              Convert.ToByte(date_naissance.Month), 
              Convert.ToInt16(date_naissance.Year), 
              age, 
              c.NationaliteId, 
              c.NationaliteBisId, 
              c.Sexe,
              c.TypeCoiffure, 
              c.CouleurCheveux, 
              c.CouleurCheveux, 
              c.TypeBarbe)
    {
      // The new identity and birth date come from the parameters, while nationality, sex and
      // appearance come from c. IdCoach is not copied, so it stays 0, and neither contract is
      // carried over.
      this._equipeId = id_equipe;
      this._equipeNationaleId = id_equipe_nationale;
      // This copies the reference, so both coaches share one language list and a language added to
      // either shows up on both.
      this._languesParlees = c.LanguesParlees;
      this._retraite = c.Retraite;
      // The attributes are copied field to field, so values outside 1–20 in c stay as they are.
      this.attribut_tactique = c.attribut_tactique;
      this.attribut_controle_user = c.attribut_controle_user;
      this.attribut_entrainement = c.attribut_entrainement;
      this.attribut_experience = c.attribut_experience;
      this.attribut_formation = c.attribut_formation;
      this.attribut_gestion_joueur = c.attribut_gestion_joueur;
      this.attribut_sang_froid = c.attribut_sang_froid;
      this.attribut_sincerite = c.attribut_sincerite;
      this.attribut_gestion_arbitre = c.attribut_gestion_arbitre;
      this.attribut_patience = c.attribut_patience;
      this.renommmee = c.renommmee;
      this.type_jeu = c.type_jeu;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="id_equipe"></param>
    public void UpdateTeamIdClub(int id_equipe)
    {
      try
      {
        // Has the same effect as setting EquipeId.
        this._equipeId = id_equipe;
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
      }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="id_equipe"></param>
    public void UpdateTeamIdNationale(int id_equipe)
    {
      try
      {
        // Has the same effect as setting EquipeNationaleId.
        this._equipeNationaleId = id_equipe;
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Retourner la source des étoiles en fonction de la rénomée
    /// </summary>
    /// <returns></returns>
    public string GetEtoilesSources()
    {
      // The value is passed as stored; it stays within 0–100 only when it was set through Renomee.
      return Utils.GetPathNbEtoilePourcentage(this.Renomee);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="type"></param>
    public double GetAttributFromType(byte type)
    {
      // Codes 0–8 each select one graded attribute, and any other code returns 0. For example,
      // type 5 returns attribut_entrainement and type 9 returns 0.
      double hum = 0;
      switch (type){
        case 0:
          hum = attribut_experience;
          break;
        case 1:
          hum = attribut_formation;
          break;
        case 2:
          hum = attribut_tactique;
          break;
        case 3:
          hum = attribut_sang_froid;
          break;
        case 4:
          hum = attribut_gestion_joueur;
          break;
        case 6:
          hum = attribut_sincerite;
          break;
        case 7:
          hum = attribut_gestion_arbitre;
          break;
        case 8:
          hum = attribut_patience;
          break;
        case 5:
          hum = attribut_entrainement;
          break;
      }
      return hum;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="type"></param>
    /// <param name="nouvelle_note"></param>
    public void SetAttributFromType(byte type, double nouvelle_note)
    {
      // Codes 0–5 go through the clamping properties, while 6–8 write the fields directly. So
      // SetAttributFromType(2, 25) stores 20, but SetAttributFromType(6, 25) stores 25. Any other
      // code changes nothing.
      switch (type){
        case 0:
          this.AttributExperience = nouvelle_note;
          break;
        case 1:
          this.AttributFormation = nouvelle_note;
          break;
        case 2:
          this.AttributTactique = nouvelle_note;
          break;
        case 3:
          this.Attribut_sang_froid = nouvelle_note;
          break;
        case 4:
          this.AttributGestionJoueur = nouvelle_note;
          break;
        case 5:
          this.AttributEntrainement = nouvelle_note;
          break;
        case 6:
          this.attribut_sincerite = nouvelle_note;
          break;
        case 7:
          this.attribut_gestion_arbitre = nouvelle_note;
          break;
        case 8:
          this.attribut_patience = nouvelle_note;
          break;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="type_contrat"></param>
    /// <returns></returns>
    public ContratCoach RechercherContratFromType(byte type_contrat)
    {
      // NATIONAL
      if (type_contrat == 1)
        return _contratInternational;
      // CLUB 
      return _contratClub;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="cc"></param>
    public void SetContrat(ContratCoach cc)
    {
      // The object's runtime type picks the slot it fills. A null argument or any other
      // ContratCoach subtype matches neither test, and both slots keep their current values.
      if (cc is ContratCoachClub)
        this._contratClub = (ContratCoachClub)cc;
      else if (cc is ContratCoachInternational)
        this._contratInternational = (ContratCoachInternational)cc;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="id_langue"></param>
    /// <param name="creer_si_non_presente"></param>
    /// <returns></returns>
    public LangueDeLHumain RechercherLaLangueParleeParLaPersonne(int id_langue, bool creer_si_non_presente)
    {
      LangueDeLHumain ldlh = null;
      try
      {
        // List.Find returns the first language with a matching IdLangue, or null when none
        // matches. If the list itself is null, the exception is logged and null is returned.
        ldlh = this.LanguesParlees.Find(delegate(LangueDeLHumain u) { return u.IdLangue == id_langue; });
        // Both operands are bool, so & gives the same result as &&. The new LangueDuCoach, built
        // with 0 as its third argument, is returned without being added to LanguesParlees.
        if (ldlh == null & creer_si_non_presente)
          ldlh = new LangueDuCoach(IdCoach, id_langue, 0);
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
      }
      return ldlh;
    }

    #endregion

    #region PROPRIETES

    /// <summary>
    /// 
    /// </summary>
    public int IdCoach
    {
      get { return id_coach; }
      set { id_coach = value; }
    }

    /// <summary>
    /// 
    /// </summary>
    public byte TypeJeu
    {
      get { return type_jeu; }
      set { type_jeu = value; }
    }

    /// <summary>
    /// 
    /// </summary>
    public double AttributGestionJoueur
    {
      get { return attribut_gestion_joueur; }
      set
      {
        attribut_gestion_joueur = value;
        // The value is stored, then clamped to the 1–20 range: 23.5 becomes 20 and 0 becomes 1.
        // The other graded attribute setters below apply the same rule.
        if (attribut_gestion_joueur > 20) attribut_gestion_joueur = 20;
        else if (attribut_gestion_joueur < 1) attribut_gestion_joueur = 1;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    public double AttributFormation
    {
      get { return attribut_formation; }
      set
      {
        attribut_formation = value;
        if (attribut_formation > 20) attribut_formation = 20;
        else if (attribut_formation < 1) attribut_formation = 1;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    public double AttributExperience
    {
      get { return attribut_experience; }
      set
      {
        attribut_experience = value;
        // Two separate ifs instead of else-if; the clamp gives the same result, since a value
        // above 20 cannot also be below 1.
        if (attribut_experience > 20) attribut_experience = 20;
        if (attribut_experience < 1) attribut_experience = 1;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    public double AttributTactique
    {
      get { return attribut_tactique; }
      set
      {
        attribut_tactique = value;
        if (attribut_tactique > 20) attribut_tactique = 20;
        else if (attribut_tactique < 1) attribut_tactique = 1;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    public double AttributEntrainement
    {
      get { return attribut_entrainement; }
      set
      {
        attribut_entrainement = value;
        if (attribut_entrainement > 20) attribut_entrainement = 20;
        else if (attribut_entrainement < 1) attribut_entrainement = 1;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    public double Attribut_sang_froid
    {
      get { return attribut_sang_froid; }
      set
      {
        attribut_sang_froid = value;
        if (attribut_sang_froid > 20) attribut_sang_froid = 20;
        else if (attribut_sang_froid < 1) attribut_sang_froid = 1;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    public double AttributSincerite
    {
      get { return attribut_sincerite; }
      set
      {
        attribut_sincerite = value;
        if (attribut_sincerite > 20) attribut_sincerite = 20;
        else if (attribut_sincerite < 1) attribut_sincerite = 1;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    public double AttributGestionArbitre
    {
      get { return attribut_gestion_arbitre; }
      set
      {
        attribut_gestion_arbitre = value;
        if (attribut_gestion_arbitre > 20) attribut_gestion_arbitre = 20;
        else if (attribut_gestion_arbitre < 1) attribut_gestion_arbitre = 1;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    public double AttributPatience
    {
      get { return attribut_patience; }
      set
      {
        attribut_patience = value;
        if (attribut_patience > 20) attribut_patience = 20;
        else if (attribut_patience < 1) attribut_patience = 1;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    public byte Attribut_controle_user
    {
      get { return attribut_controle_user; }
      // Stored unchecked, unlike the graded attributes.
      set { attribut_controle_user = value; }
    }

    /// <summary>
    /// 
    /// </summary>
    public float Renomee
    {
      get { return renommmee; }
      set
      {
        renommmee = value;
        // Renown is clamped to 0–100 instead of 1–20; for example, -5 becomes 0 and 120 becomes
        // 100.
        if (renommmee > 100) renommmee = 100;
        else if (renommmee < 0) renommmee = 0;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    public int EquipeId
    {
      get { return _equipeId; }
      set { _equipeId = value; }
    }

    /// <summary>
    /// 
    /// </summary>
    public int EquipeNationaleId
    {
      get { return _equipeNationaleId; }
      set { _equipeNationaleId = value; }
    }

    /// <summary>
    /// 
    /// </summary>
    public ContratCoachClub ContratClub
    {
      get { return _contratClub; }
      set { _contratClub = value; }
    }


    /// <summary>
    /// 
    /// </summary>
    public ContratCoachInternational ContratInternational
    {
      get { return _contratInternational; }
      set { _contratInternational = value; }
    }

    /// <summary>
    /// 
    /// </summary>
    public byte Retraite
    {
      // Holds the stored byte unchecked; a coach built by the default constructors keeps 0 here.
      get { return _retraite; }
      set { _retraite = value; }
    }

    /// <summary>
    /// 
    /// </summary>
    public double Moyenne
    {
      get
      {
        // The average covers six attributes and leaves out sincerite, gestion_arbitre and
        // patience. For example, 10 in each of the six gives 60 / 6 = 10, whatever the other three
        // hold.
        return Convert.ToDouble(attribut_tactique + attribut_entrainement + attribut_experience + attribut_formation + attribut_gestion_joueur + attribut_sang_froid) / 6;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    public double Valeur
    {
      get
      {
        // This average covers eight attributes and leaves out experience, which is applied
        // separately as a multiplier below. For example, 12 in each gives 96 / 8 = 12.
        double moy = Convert.ToDouble(attribut_tactique + attribut_entrainement + attribut_formation + attribut_gestion_joueur + attribut_sang_froid + attribut_sincerite + attribut_gestion_arbitre + attribut_patience) / 8;
        // At an average of 20 this gives 8.51985026 × 1.30103 − 21.268 ≈ −10.18. Within the 1–20
        // range the result is always below 1000, so the next line raises val to 1000.
        double val = (8.51985026) * Math.Log10(moy) - 21.268;
        if (val < 1000) { val = 1000; }

        // The multiplier is a cubic in experience. At 1 it gives −0.0002 + 0.0165 − 0.0876 +
        // 1.1274 = 1.0561; at 10 it gives about 1.7014; at 20 it gives about 4.375, which the next
        // lines cap to 3.
        double bonus_experience = (-0.0002) * Math.Pow(attribut_experience, 3) + (0.0165) * Math.Pow(attribut_experience, 2) - (0.0876) * (attribut_experience) + 1.1274;
        if (bonus_experience < 1) { bonus_experience = 1; }
        if (bonus_experience > 3) { bonus_experience = 3; }

        // For example, a val of 1000 with experience 10 returns 1000 × 1.7014 ≈ 1701.4.
        return val * bonus_experience;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    public List<LangueDeLHumain> LanguesParlees
    {
      // Returns the live list, so callers can add or remove languages, but they cannot replace the
      // list because there is no setter.
      get { return _languesParlees; }
    }

    #endregion
  }
}
