/*
 * An event raised during the simulation, stored as a type byte, a secondary byte, a priority and
 * an untyped payload. Each typed constructor fixes the type code and the shape of the payload: 1 a
 * match result with its calendar entry, 2 a new contract, 3 a contract extension, 4 an email, 5 a
 * player with an injury record, 6 a trade. Readers must cast AssociatedObject according to
 * TypeInformation. Only the titled trade constructor sets Titre; SousTitre is left for callers to
 * set.
 */
namespace LibMETIER.Simulations
{
    using LibMETIER.Calendrier;
    using LibMETIER.Competitions.NBA;
    using LibMETIER.Contrats;
    using LibMETIER.Joueurs;
    using LibMETIER.Joueurs.Blessures;
    using LibMETIER.Matchs;
    using LibMETIER.Messagerie;

    public class SimulationInformation
    {
        /// <summary>
        /// Only code 1, used by the match constructor, has a member here; codes 2 to 6 exist only
        /// as literals in the constructors.
        /// </summary>
        public enum TYPE_EVENEMENT : byte { EVENEMENT__FIN_DE_MATCH = 1 }

        private byte _typeInformation;

        private byte _secondInformation;

        private object _associatedObject;

        private byte _priorite;

        /// <summary>
        /// Stores the codes and payload exactly as given, with no check that they agree.
        /// </summary>
        public SimulationInformation(byte type_information, byte second_type, object associatedObject, byte priorite)
        {
            _typeInformation = type_information;
            _secondInformation = second_type;
            _associatedObject = associatedObject;
            _priorite = priorite;
        }

        public SimulationInformation(ResultatMatch result, CalendrierMatch cm, byte priorite)
        {
            _typeInformation = 1;
            // The payload is a two-element array: the result at index 0, the calendar entry at
            // index 1.
            _associatedObject = new object[] { result, cm };
            _secondInformation = 0;
            _priorite = priorite;
        }

        public SimulationInformation(ContratJoueur contrat, bool isProlongation, byte priorite)
        {
            _priorite = priorite;
            // A prolongation uses code 3 and a new contract code 2; the payload is the contract in
            // both cases.
            if (isProlongation)
            {
                _typeInformation = 3;
                _associatedObject = contrat;
                _secondInformation = 0;
            }
            else
            {
                _typeInformation = 2;
                _associatedObject = contrat;
                _secondInformation = 0;
            }
        }

        public SimulationInformation(Joueur joueur, BlessureHistorique blessure, byte priorite)
        {
            _typeInformation = 5;
            // The payload is a two-element array: the player at index 0, the injury record at
            // index 1.
            _associatedObject = new object[] { joueur, blessure };
            _secondInformation = 0;
            _priorite = priorite;
        }

        public SimulationInformation(MessageEmail email, byte priorite)
        {
            _typeInformation = 4;
            _associatedObject = email;
            _secondInformation = 0;
            _priorite = priorite;
        }

        public SimulationInformation(Trade_NBA trade, byte priorite)
        {
            _typeInformation = 6;
            _associatedObject = trade;
            _secondInformation = 0;
            _priorite = priorite;
        }

        public SimulationInformation(Trade_NBA trade, string titre, byte priorite)
        {
            _typeInformation = 6;
            _associatedObject = trade;
            Titre = titre;
            _secondInformation = 0;
            _priorite = priorite;
        }

        /// <summary>
        /// These four values are fixed at construction; only Titre and SousTitre can change later.
        /// </summary>
        public byte TypeInformation { get => _typeInformation; }
        public byte SecondInformation { get => _secondInformation; }
        public object AssociatedObject { get => _associatedObject; }
        public byte Priorite { get => _priorite; }
        public string Titre { get; set; }
        public string SousTitre { get; set; }
    }
}
