using System;
using System.Data.SQLite;
using LibLOCA;
using LibMETIER.Joueurs;

namespace LibMETIER.Entrainements
{
    // A training type (row of STA_entrainement): one evolution coefficient per attribute (index of EnumAttribut, column "coefficient_" + lower-case name) and its effect on cohesion.
    public class InformationEntrainement
    {
        private readonly float[] _coefficients = new float[Enum.GetValues(typeof(EnumAttribut)).Length];

        public InformationEntrainement(SQLiteDataReader r)
        {
            Id = Convert.ToInt32(r["id"]);
            NomEntrainement = Convert.ToString(r["nom_entrainement"]);
            IsEnabled = Convert.ToInt32(r["is_enabled"]) == 1;
            CohesionAttaque = Convert.ToSingle(r["cohesion_attaque"]);
            CohesionDefenseIndividuelle = Convert.ToSingle(r["cohesion_defense_individuelle"]);
            CohesionDefenseZone = Convert.ToSingle(r["cohesion_defense_zone"]);
            foreach (EnumAttribut a in Enum.GetValues(typeof(EnumAttribut)))
                _coefficients[(int)a] = Convert.ToSingle(r["coefficient_" + a.ToString().ToLowerInvariant()]);
        }

        // Copy whose coefficients can be changed for one player.
        public InformationEntrainement(InformationEntrainement information)
        {
            Id = information.Id;
            NomEntrainement = information.NomEntrainement;
            IsEnabled = information.IsEnabled;
            CohesionAttaque = information.CohesionAttaque;
            CohesionDefenseIndividuelle = information.CohesionDefenseIndividuelle;
            CohesionDefenseZone = information.CohesionDefenseZone;
            _coefficients = (float[])information._coefficients.Clone();
        }

        public int Id { get; private set; }
        public string NomEntrainement { get; private set; }
        public bool IsEnabled { get; private set; }
        public float CohesionAttaque { get; private set; }
        public float CohesionDefenseIndividuelle { get; private set; }
        public float CohesionDefenseZone { get; private set; }

        public float GetCoefficientAttribut(byte attribut)
        {
            return _coefficients[attribut];
        }

        public void SetCoefficientAttribut(byte attribut, float coefficient)
        {
            _coefficients[attribut] = coefficient;
        }

        public override string ToString()
        {
            return Localisation.GetStringFromResources(NomEntrainement);
        }
    }
}
