/*
 * Records a player's morale when the object is built, and later turns the change since then into
 * an up or down icon with a colour. The constructor takes the baseline, CalculateProgression
 * stores the difference, and GetTextureProgression reads that stored difference.
 */
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using UnityEngine;

namespace Assets.Prefabs.Games.Timeouts
{
    public class ListTimeout
    {
        private JoueurMatchJoue _player;
        private float _progressionMoral;

        private bool _areComboboxesEnabled = true;
        /// <summary>
        /// Baseline morale is read only in the constructor, so every progression is measured from
        /// construction time.
        /// </summary>
        private double _initialMoral;

        public ListTimeout(JoueurMatchJoue player)
        {
            _player = player;

            _initialMoral = player.Moral;
            _progressionMoral = 0;
        }

        public void CalculateProgression()
        {
            // ProgressionMoral and GetTextureProgression stay at zero until this runs. For
            // example, a baseline of 50 and a current morale of 53.5 give 3.5.
            _progressionMoral = System.Convert.ToSingle(Player.Moral - _initialMoral);
        }

        public System.Tuple<Texture, Color> GetTextureProgression()
        {
            // Both thresholds are exclusive. A difference of 3.5 gives the green up icon, while
            // exactly -2 or 2 falls through to the empty result.
            if (_progressionMoral < -2)
            {
                return new System.Tuple<Texture, Color>(GameController.This.Sprites.Standings_Progression_DOWN.texture, GameController.This.StylesResources.ColorRed);
            }
            else if (_progressionMoral > 2)
            {
                return new System.Tuple<Texture, Color>(GameController.This.Sprites.Standings_Progression_UP.texture, GameController.This.StylesResources.ColorGreen);
            }

            // For changes from -2 to 2 the caller gets a null texture with Color.clear.
            return new System.Tuple<Texture, Color>(null, Color.clear);
        }

        public JoueurMatchJoue Player
        {
            get { return _player; }
        }

        public float ProgressionMoral
        {
            get { return _progressionMoral; }
        }

        public bool AreComboBoxesEnabled
        {
            get
            {

                return _areComboboxesEnabled;
            }
            set
            {

                _areComboboxesEnabled = value;
            }
        }
    }
}
