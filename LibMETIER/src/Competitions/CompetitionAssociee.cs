using LibTRANSVERSE.Helper;
using System;
using System.Data.SQLite;

namespace LibMETIER.Competitions
{
  /// <summary>
  /// Gestion des associations de compétiion (utile surtout pour les compétitions nationales. Deux niveaux d'équipes au sein de 
  /// la même compétition)
  /// </summary>
  public class CompetitionAssociee
  {
    public enum TypeAssociationEnum : byte { ESPOIRS = LibCONSTANTES.Competitions.Competitions_CONSTANTES.TYPE_ASSOCIATION_EST_ESPOIR_ASSOCIE }

    /// <summary>
    /// 
    /// </summary>
    private int _idCompetition;

    /// <summary>
    /// 
    /// </summary>
    private int _idCompetitionParente;

    /// <summary>
    /// Type d'association entre les équipes
    /// 0 : Equipe premiere division
    /// 1 : Equipe seconde division
    /// </summary>
    private byte _typeAssociation;

    /// <summary>
    /// 
    /// </summary>
    /// <param name="id_Competition"></param>
    /// <param name="id_Competition_parente"></param>
    /// <param name="type_association"></param>
    public CompetitionAssociee(int id_Competition, int id_Competition_parente, byte type_association)
    {
      // Plain value holder: ids and the type are stored as given, with no check that the parent
      // competition exists or differs from this one.
      _idCompetition = id_Competition;
      _idCompetitionParente = id_Competition_parente;
      _typeAssociation = type_association;
    }

    /// <summary>
    /// 
    /// </summary>
    public int IdCompetition
    {
      get { return _idCompetition; }
    }

    /// <summary>
    /// 
    /// </summary>
    public int IdCompetitionParente
    {
      get { return _idCompetitionParente; }
    }

    /// <summary>
    /// Type d'association entre les équipes
    /// 0 : Equipe premiere division
    /// 1 : Equipe seconde division
    /// </summary>
    public byte TypeAssociation
    {
      // Only 0 and 1 are described; the byte accepts any value and nothing here rejects others.
      get { return _typeAssociation; }
    }
  }
}
