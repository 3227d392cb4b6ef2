/*
 * Keeps every permission of the base version and only reports its type as BETA.
 */
namespace LibMETIER.Versions {
  using LibCONSTANTES.Parties;

  public class VersionBETA : VersionDuJeu {
    public override Activations_CONSTANTES.TYPE_VERSION TypeVersion {
      get { return Activations_CONSTANTES.TYPE_VERSION.BETA; }
    }
  }
}
