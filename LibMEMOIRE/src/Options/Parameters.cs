/*
 * Serializable player settings for a Unity build: display quality, window mode and resolution,
 * units, currency, camera, sounds, rating scale and shortcuts. Several setters push their value
 * out at once. Quality3D and Windowed call LoadParametersToUnity, Monnaie refreshes DevisePartie,
 * and the rating scale and match display write static fields of Joueur and ResultatMatch. Plain
 * public fields such as Resolution have no setter, so a change to them only takes effect on the
 * next LoadParametersToUnity call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using LibMETIER.Tutoriels;
using LibMETIER.IHM;
using LibCONSTANTES.Devises;
using LibMETIER.Matchs.Joue.Camera;
using LibMETIER.Options;

namespace LibMEMOIRE.Options
{
	[Serializable]
    public class Parameters
    {
        /// <summary>
        /// Starts from Unity's current state. Field initializers run first, so fenetre is still
        /// false when the Quality3D setter applies the settings. The Windowed assignment then
        /// applies them a second time, using the mode read from Screen.fullScreen.
        /// </summary>
        public Parameters()
        {
            this.Quality3D = (Quality3D)QualitySettings.GetQualityLevel();
            Windowed = !Screen.fullScreen;
            // The default is a camera of CameraInfo's list (a sideline view); Banc has no entry there.
            _camera = CameraType._South;
            _cameraZoom = 1f;
            CustomShorcuts = new List<Tuple<ShortcutType, HashSet<KeyCode>>>();
        }


        public bool rapport_erreur = true;
        public byte TYPE_UNITE_TAILLE_JOUEURS = (int)TYPE_UNITE_TAILLE_JOUEURS_OPTION.CM;
        public byte TYPE_UNITE_POIDS_JOUEURS = (int)TYPE_UNITE_POIDS_JOUEURS_OPTION.KG;
        /// <summary>
        /// Stored as a DevisesReference byte and read through Monnaie, so DevisePartie is refreshed
        /// on every change.
        /// </summary>
        byte _monnaie = (byte)Devises_CONSTANTES.DevisesReference.EUROS;
        public int TYPE_RESOLUTION_ACTUELLE = -1;
        public byte TYPE_3D_QUALITE = (int)TYPE_3D_QUALITE_OPTION.NORMAL;

        public byte TYPE_AFFICHAGE_COTE = (int)TYPE_AFFICHAGE_COTE_OPTION.GAUCHE;
        public bool PLAY_MUSIC_ON_LAUNCH = true;
		public bool AreBillboardsAnimated = true;

        public int FPS_Games = 25;
        public bool SoundsGameActivated = true;
        public bool SoundFansActivated = true;
        byte _typeEchelleNotes = (byte)ECHELLE_NOTES_OPTION.EN_20;

        public List<Tuple<ShortcutType, HashSet<KeyCode>>> CustomShorcuts = new List<Tuple<ShortcutType, HashSet<KeyCode>>>();
        byte _typeAffichageMatchs = (byte)TYPE_AFFICHAGE_MATCHS_OPTION.ANCIENNE_VERSION;
        public QualityFans QualityFans3D = QualityFans.Normal;
        public QualityStandsGames QualityStands = QualityStandsGames.Ultra;
        Quality3D _quality3D = Quality3D.High; 
        bool fenetre = false;
        public ResolutionTypes Resolution = ResolutionTypes._1600_900;

        public byte Monnaie
        {
            get { return _monnaie; }
            set { _monnaie = value;
            LoadCurrency();
            }
        }
        public void LoadCurrency(){
            DevisePartie = Devises_CONSTANTES.GetDevise(_monnaie);
        }
        /// <summary>
        /// Not serialized, so after deserialization DevisePartie is empty until Monnaie is assigned
        /// or LoadCurrency is called.
        /// </summary>
        [NonSerialized]
        public Devise DevisePartie;

        public Quality3D Quality3D
        {
            get {
				return _quality3D;
			}
            set { _quality3D = value;
                LoadParametersToUnity();
            }
        }


        public bool Windowed
        {
            get { return fenetre; }
            set{ fenetre = value;
                LoadParametersToUnity();
            }
        }
        CameraType _camera;
        /// <summary>
        /// Type de la caméra en match
        /// </summary>
        public CameraType Camera
        {
            get { return _camera; }
            set { _camera = value; }
        }
        float _cameraZoom;

        /// <summary>
        /// Zoom de la caméra en match
        /// </summary>
        public float CameraZoom
        {
            get { return _cameraZoom; }
            set { _cameraZoom = value; }
        }

        /// <summary>
        /// Applies quality and window mode to Unity immediately. Windowed mode sets the size chosen
        /// by Resolution, while full screen ignores Resolution and picks a size from the monitor's
        /// list.
        /// </summary>
        public void LoadParametersToUnity()
        {
            QualitySettings.SetQualityLevel(Convert.ToInt32(_quality3D));
            Screen.fullScreen = fenetre;
            Debug.Log("LoadParameters : "+fenetre);
            if (fenetre)
            {
                Screen.fullScreenMode = FullScreenMode.Windowed;
                
                // Every ResolutionTypes member has a case; a value outside the enum leaves the
                // window size unchanged.
                switch (Resolution)
                {
                    
                    case ResolutionTypes._1024_768:
                        Screen.SetResolution(1024, 768, false);
                        break;
                    case ResolutionTypes._1280_960:
                        Screen.SetResolution(1280, 960, false);
                        break;
                    case ResolutionTypes._1366_768:
                        Screen.SetResolution(1366, 768, false);
                        break;
                    case ResolutionTypes._1400_1050:
                        Screen.SetResolution(1400, 1050, false);
                        break;
                    case ResolutionTypes._1440_1080:
                        Screen.SetResolution(1440, 1080, false);
                        break;
                    case ResolutionTypes._1600_1200:
                        Screen.SetResolution(1600, 1200, false);
                        break;
                    case ResolutionTypes._1600_900:
                        Screen.SetResolution(1600, 900, false);
                        break;
                    case ResolutionTypes._1920_1080:
                        Screen.SetResolution(1920, 1080, false);
                        break;
                    case ResolutionTypes._2560_1440:
                        Screen.SetResolution(2560, 1440, false);
                        break;
                }
                
            }
            else
            {

                Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
                // Takes the last entry of Screen.resolutions. If it is taller than 1200, the
                // tallest entry strictly below 1200 is used instead. For example, a last entry of
                // 2560x1440 is replaced by a shorter one such as 1920x1080, while 1920x1200 is
                // kept because the test is a strict greater-than. If no entry is under 1200,
                // FirstOrDefault gives a default Resolution with width and height 0.
                Resolution res = Screen.resolutions[Screen.resolutions.Length-1];
                if (res.height > 1200) res = Screen.resolutions.Where(u => u.height < 1200).OrderByDescending(u => u.height).FirstOrDefault();

                Screen.SetResolution(res.width, res.height, true);
            }
        }


        /// <summary>
        /// The setter updates the shared Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES: 1 for EN_20
        /// or any unknown value, 5 for EN_100. The field initializer does not run this setter, so
        /// the coefficient changes only when the property is assigned.
        /// </summary>
        public byte TYPE_ECHELLE_NOTES
        {
            get {
                return _typeEchelleNotes;
            }
            set
            {
                _typeEchelleNotes = value;
                switch (_typeEchelleNotes)
                {
                    case (int)LibMETIER.Options.ECHELLE_NOTES_OPTION.EN_20:
                    default:
                        LibMETIER.Joueurs.Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES = 1;
                    	break;
                    case (int)LibMETIER.Options.ECHELLE_NOTES_OPTION.EN_100:
                        LibMETIER.Joueurs.Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES = 5;
                    	break;
                }
            }
        }

        /// <summary>
        /// Copies the value into the static ResultatMatch.type_affichage; as with the rating scale,
        /// only an assignment through this property updates it.
        /// </summary>
        public byte TYPE_AFFICHAGE_MATCHS
        {
            get {
                return _typeAffichageMatchs;
            }
            set
            {
                _typeAffichageMatchs = value;
                LibMETIER.Matchs.ResultatMatch.type_affichage = _typeAffichageMatchs;
            }
        }

        public bool EstCeQueLesTradesSontSimplifies = false;

    }
    
    public enum QualityFans : int{
    Disabled,OnlyFirstRows,Low,Normal
}

    public enum QualityStandsGames :int{
    Disabled,OnlyFirstRow,Ultra
}

    /// <summary>
    /// Read by the windowed branch of LoadParametersToUnity, where each member is mapped to a width
    /// and height.
    /// </summary>
    public enum ResolutionTypes
    {
        _1024_768,
        _1280_960,
        _1366_768,
        _1400_1050,
        _1440_1080,
        _1600_900,
        _1600_1200,
        _1920_1080,
        _2560_1440
    }

    /// <summary>
    /// Underlying values 0 to 4 are exchanged with Unity quality level indices: they are cast in
    /// the constructor and passed through Convert.ToInt32 in LoadParametersToUnity. Reordering the
    /// members therefore changes which Unity level each name selects.
    /// </summary>
    public enum Quality3D :int{
        VeryLow,
        Low,
        Medium,
        High,
        VeryHigh
    }
    
}
